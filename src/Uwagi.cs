/*
 * Holds the remark text that an export run gathers; a non-empty Wynik makes the run end as
 * ostrzezenie.
 */
namespace EnovaDoKspXml
{
    class Uwagi
    {
        public string Wynik { get; set; }
    }
}
