/*
 * Bundles a serial-number parameter collection with a serial-number collection so both travel as
 * one object. Neither collection is created here, so both are null until assigned.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;

namespace TeltaTix.SharedData
{
    public class SerialNumbersInfo
    {
        private SerialNumberParamsCollection m_SerialNumberParams;
        private SerialNumberCollection m_SerialNumbers;

        public SerialNumberParamsCollection SerialNumberParams
        {
            get { return m_SerialNumberParams; }
            set { m_SerialNumberParams = value; }
        }

        public SerialNumberCollection SerialNumbers
        {
            get { return m_SerialNumbers; }
            set { m_SerialNumbers = value; }
        }
    }
}
