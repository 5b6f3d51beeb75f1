/*
 * Bundles one tile event (begin, finish or error) with its row, column and exception, an
 * EventWaitHandle, and a Result slot that starts null and is not set by the constructor.
 */
using System;

namespace Autodesk.MapGuide.Studio.PreCacheTiles {
    internal class EventPassing {
        public enum EventType {
            Begin,
            Finish,
            Error,
        }

        public EventType Type;
        public int Col;
        public int Row;
        public Exception Exception;
        public System.Threading.EventWaitHandle Event;
        public object Result = null;

        public EventPassing(EventType type, int row, int col, Exception ex, System.Threading.EventWaitHandle @event) {
            this.Type = type;
            this.Event = @event;
            this.Col = col;
            this.Row = row;
            this.Exception = ex;
        }
    }
}
