/*
 * Exposes the deleted-reservations report through IReport. It supplies descriptive properties:
 * position, name, translated text and parent, images from embedded resources, and the assembly
 * Guid. It also holds a parameter list set from outside. Generate reads hotel_id and langPath from
 * that list and hands control to ReservationsDeleted.Show, which runs the dialogs and queries. The
 * overload that returns a FastReport report builds an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorsaLin;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Data;
using System.Resources;
using CKWSQL;
using System.Drawing;

namespace ReservationsDeleted
{
    public enum DokumentTyp { Paragon = 1, Faktura = 2, FakturaZal = 22, FakturaKor = 62, Rachunek = 3, RachunekZal = 23, Proforma = 4, ProformaZal = 24 }

    public class ReservationsDeletedReport : IReport
    {
        private int position = 6;
        private string name = "ReservationsDeletedReport";
        /// <summary>
        /// These initializers call the static T, which works because the static LocRm is
        /// initialized before any instance exists.
        /// </summary>
        private string text = T("ReservationsDeletedReport");
        private string parent = T("ReservationReports");

        private static readonly ResourceManager LocRm =
            new ResourceManager(typeof(ReservationsDeletedReport).Namespace + ".ReservationsDeletedReport", typeof(ReservationsDeletedReport).Assembly);

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        public static Bitmap Timg(string nazwa)
        {
            // The "as" cast gives null when the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }

        private List<KeyValuePair<string, Object>> parameters;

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
        public int Type
        {
            get
            {
                // The report always reports type 0.
                return 0;
            }
        }
        public string GUID
        {
            get
            {
                // Reads the first GuidAttribute of the assembly that holds this code. GetValue(0)
                // throws if the assembly declares none.
                return ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false).GetValue(0)).Value.ToString();
            }
        }
        public GenerateTimeType GenerateTime
        { get; set; }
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
        public List<KeyValuePair<string, object>> Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }

        public Image Image
        {
            get
            {
                return Timg("img");
            }
        }
        public List<Image> ParentImage
        {
            get
            {
                // Each read builds a new list containing one image.
                List<Image> images = new List<Image>();
                images.Add(Timg("imgReservations"));
                return images;
            }
        }

        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            string path = "";

            // The first "hotel_id" entry wins, and hotel_id stays 1 when there is none. Unboxing
            // with (int) requires a boxed int, so a long or a string value throws. A null
            // parameter list also throws here.
            IEnumerable<int> hotelIds = from p in parameters where p.Key == "hotel_id" select (int)p.Value;
            if (hotelIds.Count() > 0)
                hotel_id = hotelIds.First();

            // The langPath value is taken through ToString. If the key is absent, path stays
            // empty.
            IEnumerable<string> paths = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (paths.Count() > 0)
                path = paths.First();

            ReservationsDeleted.Show(context, hotel_id, path);
        }

        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            // Ignores every argument and returns a new, empty report.
            return new FastReport.Report();
        }

        /// <summary>
        /// Each name is appended after a "|". For example, parent "A" with SetParents("B", "C")
        /// becomes "A|B|C", and later calls keep appending.
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (var par in parents)
            {
                parent += "|" + par;
            }
        }
    }
}
