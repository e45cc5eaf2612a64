// Part of the plain report-engine stand-in (see Report.cs): registering a list of objects and the
// designer call.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace FastReport
{
    public partial class Report
    {
        /// <summary>A list of objects: one row per item, one column per public property.</summary>
        public void RegisterData(IEnumerable data, string name)
        {
            Type type = data.GetType().GetInterfaces().Concat(new[] { data.GetType() })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
                .Select(t => t.GetGenericArguments()[0]).FirstOrDefault() ?? typeof(object);
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(type);
            var table = new DataTable(name);
            foreach (PropertyDescriptor p in properties)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (object item in data)
                table.Rows.Add(properties.Cast<PropertyDescriptor>().Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            RegisterData(table, name);
        }

        /// <summary>The designer is not part of this stand-in: the report is shown as it stands.</summary>
        public void Design()
        {
            Show();
        }
    }
}

