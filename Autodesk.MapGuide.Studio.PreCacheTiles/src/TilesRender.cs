/*
 * Renders one scale of one base layer group by sharing a queue of tile coordinates among worker
 * threads. The constructor fills the pending queue and TileSet with each (row, column) pair,
 * optionally shuffled. Workers post Begin, Finish and Error notices under _lock and pulse it.
 * RunAndWait's loop dequeues these notices, so in this class TileSet and FailedTilesQueue change
 * only on that thread. On an error a worker blocks until the loop answers, and Cancel or an
 * uncleared failure sets _stop, which workers check before taking another tile.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    /// <summary>
    /// Renders every tile of one scale of one base layer group, Config.ThreadCount tiles at a
    /// time. The workers pass their notices to the thread in RunAndWait, so every callback runs
    /// on that one thread.
    /// </summary>
    internal class TilesRender
    {
        CachedMap _map;
        CacheTileSettings _settings;
        int _scaleIndex;
        string _group;
        Queue<KeyValuePair<int, int>> _pending = new Queue<KeyValuePair<int, int>>();
        /// <summary>
        /// A tile leaves this set on Finish or on a cleared error, so after a stop it holds the
        /// tiles that were not done.
        /// </summary>
        HashSet<KeyValuePair<int, int>> _tileSet = new HashSet<KeyValuePair<int, int>>();
        Queue<EventPassing> _events = new Queue<EventPassing>();
        object _lock = new object();
        /// <summary>
        /// The number of live workers; each one decrements it in its finally block.
        /// </summary>
        int _running;
        /// <summary>
        /// Set by the loop outside the lock and read by the workers; a worker that sees it only
        /// finishes the tile it already holds.
        /// </summary>
        volatile bool _stop;

        /// <summary>
        /// Queues the rows x columns tiles, shifted by the row and column offsets, in order or
        /// in random order.
        /// </summary>
        public TilesRender(CachedMap map, CacheTileSettings settings, int scaleIndex, string group, string mapName,
            int rows, int columns, int rowOffset, int columnOffset, bool randomize)
        {
            _map = map;
            _settings = settings;
            _scaleIndex = scaleIndex;
            _group = group;

            List<KeyValuePair<int, int>> tiles = new List<KeyValuePair<int, int>>();
            for (int row = 0; row < rows; row++)
                for (int column = 0; column < columns; column++)
                    tiles.Add(new KeyValuePair<int, int>(row + rowOffset, column + columnOffset));
            if (randomize)
            {
                Random random = new Random();
                // Fisher–Yates shuffle: swapping each i with a random j in 0..i gives every order
                // an equal chance; with 3 tiles, i runs 2 and then 1.
                for (int i = tiles.Count - 1; i > 0; i--)
                {
                    int j = random.Next(i + 1);
                    KeyValuePair<int, int> swap = tiles[i];
                    tiles[i] = tiles[j];
                    tiles[j] = swap;
                }
            }
            foreach (KeyValuePair<int, int> tile in tiles)
            {
                _pending.Enqueue(tile);
                _tileSet.Add(tile);
            }
        }

        /// <summary>
        /// The tiles (row, column) not yet done.
        /// </summary>
        public HashSet<KeyValuePair<int, int>> TileSet
        {
            get { return _tileSet; }
        }

        /// <summary>
        /// Runs the workers and answers their notices until all have stopped. A failure that
        /// the handlers do not clear ends the run and is thrown here.
        /// </summary>
        public void RunAndWait()
        {
            Exception failure = null;
            // At least one worker even when ThreadCount is 0 or negative; it is set before any
            // thread starts, so a worker that ends early cannot bring it to zero and end the loop
            // too soon.
            _running = Math.Max(1, _settings.Config.ThreadCount);
            for (int i = 0; i < _running; i++)
            {
                Thread worker = new Thread(Work);
                worker.IsBackground = true;
                worker.Start();
            }

            while (true)
            {
                EventPassing notice;
                lock (_lock)
                {
                    // Post and each worker's finally both call PulseAll, so every new notice or
                    // worker exit wakes this wait.
                    while (_events.Count == 0 && _running > 0)
                        Monitor.Wait(_lock);
                    if (_events.Count == 0)
                        break;
                    notice = _events.Dequeue();
                }

                KeyValuePair<int, int> tile = new KeyValuePair<int, int>(notice.Row, notice.Col);
                switch (notice.Type)
                {
                    case EventPassing.EventType.Begin:
                        _settings.InvokeBeginRendering(_map, _group, _scaleIndex, notice.Row, notice.Col);
                        break;
                    case EventPassing.EventType.Finish:
                        _tileSet.Remove(tile);
                        _settings.InvokeFinishRendering(_map, _group, _scaleIndex, notice.Row, notice.Col);
                        break;
                    case EventPassing.EventType.Error:
                        Exception exception = _settings.InvokeFailedRendering(_map, _group, _scaleIndex, notice.Row, notice.Col, notice.Exception);
                        // A cleared exception becomes a recorded failed tile and the worker goes
                        // on; otherwise the first uncleared exception is kept to be thrown, and
                        // later ones only go back to their workers.
                        if (exception == null)
                        {
                            _tileSet.Remove(tile);
                            _map.FailedTilesQueue.Enqueue(new FailTilesDetail(_group, notice.Row, notice.Col, _scaleIndex));
                        }
                        else if (failure == null)
                        {
                            failure = exception;
                        }
                        notice.Result = exception;
                        // Result is set before the event, so the worker waiting in WaitOne sees
                        // the handlers' answer.
                        notice.Event.Set();
                        break;
                }
                // Checked after every notice, so a cancel from any handler stops further tiles
                // from being taken, while notices from tiles already taken are still handled.
                if (_settings.Cancel || failure != null)
                    _stop = true;
            }

            if (failure != null)
                throw failure;
        }

        void Work()
        {
            try
            {
                while (true)
                {
                    KeyValuePair<int, int> tile;
                    lock (_lock)
                    {
                        if (_stop || _pending.Count == 0)
                            return;
                        tile = _pending.Dequeue();
                    }
                    Post(new EventPassing(EventPassing.EventType.Begin, tile.Key, tile.Value, null, null));

                    Exception exception = null;
                    // A RetryCount below 1 still gives one attempt; a RetryCount of 3 tries up to
                    // three times and keeps only the last exception.
                    for (int attempt = 0; attempt < Math.Max(1, _settings.Config.RetryCount); attempt++)
                    {
                        try
                        {
                            // Passes the column before the row, the reverse of the tile pair's
                            // order.
                            _map.MapInfo.GetTileImage(_group, tile.Value, tile.Key, _scaleIndex);
                            exception = null;
                            break;
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                        }
                    }

                    if (exception == null)
                    {
                        Post(new EventPassing(EventPassing.EventType.Finish, tile.Key, tile.Value, null, null));
                    }
                    else
                    {
                        EventPassing error = new EventPassing(EventPassing.EventType.Error, tile.Key, tile.Value, exception, new ManualResetEvent(false));
                        Post(error);
                        // A non-null Result means the failure stands and this worker stops; the
                        // others stop once the loop sets _stop.
                        error.Event.WaitOne();
                        if (error.Result != null)
                            return;
                    }
                }
            }
            finally
            {
                lock (_lock)
                {
                    _running--;
                    Monitor.PulseAll(_lock);
                }
            }
        }

        void Post(EventPassing notice)
        {
            lock (_lock)
            {
                _events.Enqueue(notice);
                Monitor.PulseAll(_lock);
            }
        }
    }
}
