namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// One series of an IChart: its name, the items it shows and the members of each item that
    /// give the point's argument and value.
    /// </summary>
    public interface IChartSeriesInfo
    {
        string Name { get; set; }

        object DataSource { get; set; }

        string ArgumentDataMember { get; set; }

        string ValueDataMember { get; set; }
    }
}
