/*
 * Defines a COM listener pattern for query model events. A listener implementing IQueryModelEvent
 * is registered through IQueryModelEventHookup.AddListener, which returns an int cookie.
 * RemoveListener later takes that cookie to unregister the listener. Each event carries an
 * IQueryModelEventArgs naming the event kind and, where relevant, a table, old alias, filter
 * section, result or other object.
 */
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IQueryModelEvent
    {
        void QueryModelEvent(IQueryModelEventArgs tea);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IQueryModelEventHookup
    {
        int AddListener(IQueryModelEvent te);
        void RemoveListener(int cookie);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IQueryModelEventArgs
    {

        QUERYMODEL_EVENT_TYPE EventType { get; }

        ITable table { get; }

        string OldAlias { get; }

        object obj { get; }

        QM_FILTERTYPE FilterType { get; }

        IResult result { get; }
    }

	public delegate void QMEventHandler(object sender, QueryModelEventArgs tea);

}
