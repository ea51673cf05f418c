// Stand-in for ADO's Recordset (the ADODB COM server), which exists only on Windows. It holds the
// rows of a DataTable and has only the members that VmproData calls; System.Data does the filtering.
using System;
using System.Data;

namespace ADODB
{
    /// <summary>
    /// A forward-only cursor over the rows of a table, narrowed by an ADO filter.
    /// </summary>
    public class Recordset
    {
        private DataView view;
        private int position;

        public Recordset(DataTable table)
        {
            view = new DataView(table);
        }

        /// <summary>
        /// The cursor only moves forward, so it is before the first record only when there is none.
        /// </summary>
        public bool BOF
        {
            get { return view.Count == 0; }
        }

        public bool EOF
        {
            get { return position >= view.Count; }
        }

        public int RecordCount
        {
            get { return view.Count; }
        }

        /// <summary>
        /// ADO filter text such as PoliNumb = '12''3'. Setting it moves to the first matching record;
        /// setting "" clears it.
        /// </summary>
        public string Filter
        {
            get { return view.RowFilter; }
            set
            {
                view.RowFilter = value;
                position = 0;
            }
        }

        public Fields Fields
        {
            get { return new Fields(view[position]); }
        }

        public void MoveFirst()
        {
            if (view.Count == 0)
            {
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            }
            position = 0;
        }

        public void MoveNext()
        {
            position++;
        }
    }

    /// <summary>
    /// The fields of the current record.
    /// </summary>
    public class Fields
    {
        private DataRowView record;

        public Fields(DataRowView record)
        {
            this.record = record;
        }

        /// <summary>
        /// Names match case-insensitively, as in ADO.
        /// </summary>
        public Field this[string name]
        {
            get { return new Field(record[name]); }
        }
    }

    public class Field
    {
        private object value;

        public Field(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// An empty value is DBNull, as a database field with no value is.
        /// </summary>
        public object Value
        {
            get { return "".Equals(value) ? DBNull.Value : value; }
        }
    }
}
