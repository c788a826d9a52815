/*
 * Turns the dictionary form of a Graph app-request listing into typed objects. RootFacebookObject
 * reads the optional paging block and the data list, building one DatumFB per entry, and each
 * DatumFB builds its From sender and ObjectFB item only when those keys are present. From and
 * ObjectFB read every field with a direct indexer and cast, so a missing key or a non-string value
 * throws. The remaining DatumFB and Cursors fields go through GetString with an empty string as
 * the fallback argument. A throw anywhere aborts the whole root construction.
 */
namespace Zaltarex.Social
{
    using Collections;

    public class From
    {
        public string name { get; set; }
        public string id { get; set; }

        public From(System.Collections.Generic.IDictionary<string, object> iDictionary)
        {
            name = (string)iDictionary["name"];
            id = (string)iDictionary["id"];
        }
    }

    public class ObjectFB
    {
        public string created_time { get; set; }
        public string title { get; set; }
        public string type { get; set; }
        public string id { get; set; }

        public ObjectFB(System.Collections.Generic.IDictionary<string, object> iDictionary)
        {
            created_time = (string)iDictionary["created_time"];
            title = (string)iDictionary["title"];
            type = (string)iDictionary["type"];
            id = (string)iDictionary["id"];
        }
    }

    public class DatumFB
    {
        public From from { get; set; }
        public string message { get; set; }
        public string action_type { get; set; }
        public ObjectFB objectFB { get; set; }
        public string id { get; set; }

        public DatumFB(System.Collections.Generic.IDictionary<string, object> eachData)
        {
            // The nested objects stay null when their key is absent, so readers of from and
            // objectFB must check for null.
            if (eachData.ContainsKey("from"))
            {
                from = new From(eachData.GetDictionary("from"));
            }
            if (eachData.ContainsKey("object"))
            {

              objectFB = new ObjectFB(eachData.GetDictionary("object"));

            }


            message = eachData.GetString("message", string.Empty);
            action_type = eachData.GetString("action_type", string.Empty);
            id = eachData.GetString("id", string.Empty);
        }
    }

    public class Cursors
    {
        public string before { get; set; }
        public string after { get; set; }

        public Cursors(System.Collections.Generic.IDictionary<string, object> obj)
        {
            before = obj.GetString("before",string.Empty);
            after = obj.GetString("after", string.Empty);
        }
    }

    public class Paging
    {
        public Cursors cursors { get; set; }
        public Paging(System.Collections.Generic.IDictionary<string, object> obj)
        {
            cursors = new Cursors(obj.GetDictionary("cursors"));
        }
    }

    public class RootFacebookObject
    {
        public System.Collections.Generic.List<DatumFB> data { get; set; }
        public Paging paging { get; set; }
        public RootFacebookObject(System.Collections.Generic.IDictionary<string,object> result)
        {
            if(result.ContainsKey("paging"))
            paging = new Paging(result.GetDictionary("paging"));
            data = new System.Collections.Generic.List<DatumFB>();
            var raw = result.GetList("data");
            foreach (object eachData in raw)
            {
                // An entry that is not a string-keyed dictionary becomes null here, and the
                // DatumFB constructor then throws on ContainsKey, ending the whole parse.
                var dict = eachData as System.Collections.Generic.IDictionary<string, object>;
                data.Add(new DatumFB(dict));
            }
        }
    }
}
