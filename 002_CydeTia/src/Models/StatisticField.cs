/*
 * Holds three settable strings, each null until assigned, with no logic.
 */
namespace CydeTia.Models
{
    public class StatisticField
    {
        public string statisticType { get; set; }

        public string onStatisticField { get; set; }

        public string outStatisticFieldName { get; set; }

    }
}
