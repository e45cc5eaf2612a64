/*
 * Implements IReport as a report entry whose display text, parent path and images are read from
 * the assembly's SalesReport.SalesReport resources. Most members are plain stored properties. Type
 * always returns 0, and GenerateTime always returns Since1993toNow and ignores assignments. The
 * FastReport overload of Generate returns null, while the context-only overload opens a
 * ConfigForm. JsonParam holds raw JSON that ParseJsonParameter turns into an object of the
 * requested type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TorsaLin;
using CKWSQL;
using System.Windows.Forms;
using System.Data;
using Newtonsoft.Json;

namespace SalesReport
{
    public class SalesReport : IReport
    {
        private int position = 5;
        private string name = "SalesReport";
        /// <summary>
        /// These initializers run per instance after the static LocRm is ready. They get null if
        /// the resource name is missing.
        /// </summary>
        private string text = GetLocalizedString("SalesReport");
        private string parent = GetLocalizedString("SalesReports");
        public string jsonParam = "";

        public SalesReport()
        {
        }

        // property: Position
        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        // property: Name
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        // property: Text
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        // property: Parent
        public string Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        // property: Type
        public int Type
        {
            get
            {
                // Constant: this report always reports type 0.
                return 0;
            }
        }

        // property: GUID
        public string GUID
        {
            get
            {
                // Reads the assembly-level GuidAttribute. Indexing [0] throws if the assembly
                // carries none.
                return ((System.Runtime.InteropServices.GuidAttribute)typeof(SalesReport).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString();
            }
        }

        // property: JsonParam
        public string JsonParam
        {
            get { return jsonParam; }
            set { jsonParam = value; }
        }

        // property: GenerateTime
        public GenerateTimeType GenerateTime
        {
            get { return GenerateTimeType.Since1993toNow; }
            // Assignments are discarded, so the getter's value cannot be changed.
            set { }
        }

        // method: Generate
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            // Returns null whatever the arguments.
            return null;
        }

        // method: Generate
        public void Generate(CAbstractDataBase context)
        {
            ConfigForm cf = new ConfigForm(context);
            // Show is non-modal, so Generate returns while the form stays open.
            cf.Show();
        }

        //
        // add report to parent
        //
        public void SetParents(params string[] parents)
        {
            // Each name is appended after a "|". With parent "Sales" and SetParents("A", "B") the
            // result is "Sales|A|B". Repeated calls keep appending, and duplicates are not
            // removed.
            foreach (string parentt in parents)
                parent = parent + "|" + parentt;
        }

        // Deserialize JSON to target object
        public T ParseJsonParameter<T>()
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(jsonParam);
            }
            catch
            {
                // Any deserialization failure is replaced by this generic exception, so the
                // original error details are not passed on.
                throw new Exception("Json is not valid");
            }
        }

        public List<KeyValuePair<string, object>> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        /// <summary>
        /// Stays null until the setter is called.
        /// </summary>
        List<KeyValuePair<string, object>> parameters;

        public System.Drawing.Image Image
        {
            // Timg uses an "as" cast, so this is null if the resource is missing or is not a
            // Bitmap.
            get { return Timg("img"); }
        }

        public List<System.Drawing.Image> ParentImage
        {
            get
            {
                // A new list is built on every get, so changes to the returned list are not kept.
                List<System.Drawing.Image> imgs = new List<System.Drawing.Image>();
                imgs.Add((System.Drawing.Image)Timg("imgSales"));

                return imgs;
            }
        }

        /// <summary>
        /// Looks up resources by the base name SalesReport.SalesReport in this assembly. The field
        /// is static, so all instances share it.
        /// </summary>
        private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("SalesReport.SalesReport", typeof(SalesReport).Assembly);
        public static string GetLocalizedString(string nazwa)
        {
            // Uses the current UI culture and returns null for an unknown name.
            return LocRm.GetString(nazwa);
        }

        public static System.Drawing.Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
        }
    }
}
