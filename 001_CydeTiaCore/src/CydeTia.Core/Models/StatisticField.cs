/*
 * Describes one statistic as three independent strings, each property storing and returning its
 * own private field. All three start null, and nothing here checks that they are set or consistent
 * with each other.
 */
namespace CydeTia.Models
{
    //
    // Summary:
    //     Statistic field class
    public class StatisticField
    {
        /// <summary>
        /// Accepts any string, because the value is not limited to a fixed set here.
        /// </summary>
        private string statisticTypeValue;

        private string onStatisticFieldValue;

        private string outStatisticFieldNameValue;

        /// <summary>Parameterless constructor</summary>
        public StatisticField()
        {
        }

        public string statisticType
        {
            set
            {
                this.statisticTypeValue = value;
            }
            get
            {
                return this.statisticTypeValue;
            }
        }
        public string onStatisticField
        {
            set
            {
                this.onStatisticFieldValue = value;
            }
            get
            {
                return this.onStatisticFieldValue;
            }
        }
        public string outStatisticFieldName
        {
            set
            {
                this.outStatisticFieldNameValue = value;
            }
            get
            {
                return this.outStatisticFieldNameValue;
            }
        }
    }
}
