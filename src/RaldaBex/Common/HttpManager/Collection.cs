/*
 * Plain data holders: Collection carries string identifiers, a name and a time string plus a
 * nested GameBean, which holds a game's id, name, type and host.
 */
namespace RaldaBex.Common.HttpManager
{
    public class Collection
    {
        public string id { get; set; }
        public string uid { get; set; }
        public string gid { get; set; }
        public string sid { get; set; }
        public string sname { get; set; }
        public string col_time { get; set; }
        public GameBean game { get; set; }
    }
    public class GameBean
    {
        public string game_id { get; set; }
        public string game_name { get; set; }
        public string game_type { get; set; }
        public string game_host { get; set; }

    }
}
