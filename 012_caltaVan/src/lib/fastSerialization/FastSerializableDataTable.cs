using System;
using System.Data;
using System.Runtime.Serialization;

namespace lib.fastSerialization
{
    /// <summary>
    /// A data table that travels in the compact binary form instead of XML when serialized.
    /// </summary>
    [Serializable]
    public class FastSerializableDataTable : DataTable
    {
        public FastSerializableDataTable()
        {
            RemotingFormat = SerializationFormat.Binary;
        }

#pragma warning disable SYSLIB0051
        protected FastSerializableDataTable(SerializationInfo a_info, StreamingContext a_context)
            : base(a_info, a_context)
        {
        }
#pragma warning restore SYSLIB0051
    }

    /// <summary>
    /// Carries a data set in the compact binary form; DataSet gives the set back after the trip.
    /// </summary>
    [Serializable]
    public class WrappedDataSet
    {
        private readonly DataSet dataSet;

        public WrappedDataSet(DataSet a_data_set)
        {
            dataSet = a_data_set;
            if (dataSet != null)
                dataSet.RemotingFormat = SerializationFormat.Binary;
        }

        public DataSet DataSet => dataSet;
    }
}
