/*
 * Serie holds an invoice series' id, name and template. ExtendedSerie copies one and adds
 * FullName, the same text ToString gives: name "X" with template "Y" yields "X (Y)".
 */
using System;

namespace wFirmaClient.Dto
{
    public class Serie
    {
        public int id { get; set; }
        public string name { get; set; }
        public string template { get; set; }

        public override string ToString()
        {
            return String.Format("{0} ({1})", name, template);
        }
    }

    public class ExtendedSerie : Serie
    {
        public string FullName { get { return String.Format("{0} ({1})", name, template); } }

        /// <summary>
        /// Copies fields one by one, so later changes to the source do not affect this object.
        /// </summary>
        public ExtendedSerie(Serie serie)
        {
            this.name = serie.name;
            this.id = serie.id;
            this.template = serie.template;
        }
    }
}
