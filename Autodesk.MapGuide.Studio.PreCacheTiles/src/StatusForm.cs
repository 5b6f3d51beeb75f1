/*
 * Shows the progress of a tile caching run while the rendering happens on background threads. The
 * constructor subscribes to the settings' rendering callbacks, and Load starts RenderAll on a
 * worker thread. The tile callbacks time each tile, average the durations in batches, estimate the
 * remaining time and marshal the display onto the UI thread. When the map finishes, any queued
 * failed tiles are rendered again on a second worker thread, reusing the same counters, and then
 * the finish form is shown. Cancelling sets a flag that is handed back to the renderer through the
 * callbacks' ref cancel parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.MapGuide.Studio.MdfModel;
using Strings = Autodesk.MapGuide.Studio.PreCacheTiles.Strings;
using System.Threading;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
	/// <summary>
	/// This is a UI status form for PreCacheTiles.This form will be shown to demonstrate the 
	/// progress status currently.
	/// </summary>
	public partial class StatusForm : Form
	{
		#region Private Member

		private CacheTileSettings _tileSetting;
		/// <summary>
		/// Tile durations collected since the last display update; the list is cleared at each
		/// update.
		/// </summary>
		private List<TimeSpan> _tileRuns;
		/// <summary>
		/// Average duration per tile from the previous update, blended into the next estimate.
		/// </summary>
		private TimeSpan _prevDuration;
		private DateTime _grandBegin;
		private DateTime _beginTile;
		/// <summary>
		/// Starts at DateTime.MinValue, so the first finished tile already exceeds the 5-second
		/// threshold and triggers an update.
		/// </summary>
		private DateTime _lastUpdate;
		private long _cachedTileCount;
		private long _totalTileCount;
		private long _failedTileCount;
		/// <summary>
		/// Set only by the Cancel button and passed to the renderer inside DisplayProgress.
		/// </summary>
		private bool _cancel;
		/// <summary>
		/// While false, closing the window is turned into the cancel prompt instead.
		/// </summary>
		private bool _allowClose;

		#endregion

		#region Constructor and Settings

		public StatusForm()
		{
			InitializeComponent();
		}
		
		public StatusForm(CacheTileSettings cacheTileSetting)
			:this()
		{
			_tileSetting = cacheTileSetting;
			_tileSetting.BeginRenderingMap +=new StatusCallback(ts_BeginRenderingMap);
			_tileSetting.BeginRenderingGroup +=new StatusCallback(ts_BeginRenderingGroup);
			_tileSetting.BeginRenderingScale += new StatusCallback(ts_BeginRenderingScale);
			_tileSetting.BeginRenderingTile +=new StatusCallback(ts_BeginRenderingTile);
			_tileSetting.FinishRenderingTile +=new StatusCallback(ts_FinishRenderingTile);
			_tileSetting.FinishRenderingMap += new StatusCallback(ts_FinishRenderingMap);
			_tileSetting.FailedRenderingTile += new ErrorCallback(ts_FailedRenderingTile);
			
			//initialize some information
			_tileRuns = new List<TimeSpan>();
			// Used as the denominator for the progress bar and for the remaining-time estimate.
			_totalTileCount = _tileSetting.Map.TotalTiles;
			_grandBegin = DateTime.Now;

			lbl_BaseLayerGroupInfo.Text = string.Format(Strings.StatusForm.BaseLayerGroupInfo, _tileSetting.Map.LayerGroupScalePairs.Count);
			lbl_MapName.Text = _tileSetting.Map.MapInfo.Name;
			lbl_PathInfo.Text = _tileSetting.Map.MapInfo.FolderName;
		}

		private void BeginRendering()
		{
			_tileSetting.RenderAll();
		}

		#endregion

		#region Events
		
		#region Basic

		private void StatusForm_Load(object sender, EventArgs e)
		{
			this.Show();
			_allowClose = false;
			// The worker is a background thread, so it does not keep the process alive once the
			// form exits.
			Thread renderingThread = new Thread(BeginRendering);
			renderingThread.IsBackground = true;
			renderingThread.Start();
		}

		private void btn_Cancel_Click(object sender, EventArgs e)
		{
			DialogResult result = MessageBox.Show(this, Strings.StatusForm.AlreadyAborting, Strings.StatusForm.WaringDialogCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			if (DialogResult.Yes == result)
			{
				_cancel = true;
				DoClose();
			}
		}

		private void DoClose()
		{
			_allowClose = true;
			this.Close();
		}

		/// <summary>
		/// A close that has not been allowed shows the abort prompt and is cancelled; an allowed
		/// close ends the whole process with Environment.Exit, which also stops the worker threads.
		/// </summary>
		private void StatusForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!_allowClose)
			{
				btn_Cancel_Click(sender, e);
				e.Cancel = true;
			}
            else
            {
                Environment.Exit(0);
            }
			
		}
		#endregion

		private void DoFinishMap()
		{
			// A retry runs only when failures were counted and the queue still holds entries;
			// otherwise the finish form appears at once.
			if (0 != _failedTileCount && _tileSetting.Map.FailedTilesQueue.Count != 0)
			{
				this.Text = Strings.StatusForm.RetryCaption;
				Thread retryThread = new Thread(this.RetryToGenerateFailTiles);
				retryThread.IsBackground = true;
				retryThread.Start();
			}
			else
			{
				this.ShowFinishForm();
			}
		}

		private void RetryToGenerateFailTiles()
		{
			try
			{
				this._tileRuns.Clear();
				// The counters are reset so that the progress display and the error count reflect
				// only the retry pass.
				this._totalTileCount = this._tileSetting.Map.FailedTilesQueue.Count;
				this._cachedTileCount = 0;
				this._failedTileCount = 0;

				while (true)
				{
					try
					{
						if (_tileSetting.Map.FailedTilesQueue.Count > 0)
						{
							FailTilesDetail tileDetail = _tileSetting.Map.FailedTilesQueue.Dequeue();
							// The begin and finish handlers are called directly so that timing and
							// progress work as they do during normal rendering.
							ts_BeginRenderingTile(CallbackStates.FinishRenderTile, _tileSetting.Map, tileDetail.GroupName, tileDetail.ScaleIndex, tileDetail.Row, tileDetail.Column, ref _cancel);
							_tileSetting.Map.MapInfo.GetTileImage(tileDetail.GroupName, tileDetail.Column, tileDetail.Row, tileDetail.ScaleIndex);
							ts_FinishRenderingTile(CallbackStates.FinishRenderTile, _tileSetting.Map, tileDetail.GroupName, tileDetail.ScaleIndex, tileDetail.Row, tileDetail.Column, ref _cancel);
						}
						else
						{
							break;
						}
					}
					catch
					{
						// A tile that fails again is counted, and the loop moves on to the next
						// queued tile.
						_failedTileCount++;
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (this.InvokeRequired)
				{
					// The finally block runs on the worker thread, so the form must be shown
					// through Invoke.
					this.Invoke((ThreadStart)this.ShowFinishForm);
				}
				else
				{
					this.ShowFinishForm();
				}
			}
		}

		private void ShowFinishForm()
		{
			_allowClose = true;
			this.Visible = false;
			// After a retry pass, _failedTileCount holds only the failures from that pass, while
			// the total is the map's full tile count.
			string errorCount = string.Format(Strings.StatusForm.TileErrorCountWithTotalCount, _failedTileCount, _tileSetting.Map.TotalTiles);
			FinishRenderForm frm = new FinishRenderForm(lbl_BaseLayerGroupInfo.Text, errorCount, lbl_MapName.Text.Trim(), lbl_PathInfo.Text.Trim());
			frm.ShowDialog(this);
		}

		private delegate void DisplayProgressDelegate(CachedMap map, string group, int scaleindex, int row, int column, TimeSpan leftTime, ref bool cancel);

		private void DisplayProgress(CachedMap map, string group, int scaleindex, int row, int column, TimeSpan leftTime, ref bool cancel)
		{
			// The flag is copied into the ref parameter before marshaling, so the renderer sees
			// the cancel even though the value passed to Invoke is not copied back.
			if (_cancel)
			{
				cancel = true;
			}

			if (this.InvokeRequired)
			{
				this.Invoke(new DisplayProgressDelegate(this.DisplayProgress),
					map, group, scaleindex, row, column, leftTime, cancel);
				return;
			}

			lbl_TileCounter.Text = string.Format(Strings.StatusForm.CurrentTileCounter, _cachedTileCount, _totalTileCount);
			// For example, 2500 of 10000 tiles gives 0.25 × 10000 = 2500, and the result is
			// clamped to the bar's Minimum..Maximum range.
			progressBar_TileCount.Value = (int)Math.Max(Math.Min((double)_cachedTileCount / _totalTileCount * (progressBar_TileCount.Maximum - progressBar_TileCount.Minimum), progressBar_TileCount.Maximum), progressBar_TileCount.Minimum);

			TimeSpan timePassed = DateTime.Now - _grandBegin;
			DateTime estimatedDate;

			try
			{
				// A very large leftTime such as TimeSpan.MaxValue overflows DateTime, which is
				// caught and treated as MaxValue.
				estimatedDate = DateTime.Now + leftTime;
			}
			catch (ArgumentOutOfRangeException)
			{
				estimatedDate = DateTime.MaxValue;
			}

			if (estimatedDate < DateTime.Now)
			{
				lbl_EstimationTimeInfo.Text = Strings.StatusForm.InsufficientTimePassed;
			}
			else
			{
				// Hours are not wrapped at 24, so 26.5 hours is shown as "26:30:00".
				lbl_EstimationTimeInfo.Text = string.Format("{0}:{1}:{2}", (int)Math.Floor(leftTime.TotalHours), leftTime.Minutes.ToString("00"), leftTime.Seconds.ToString("00"));
			}

			lbl_FailCount.Text = string.Format(Strings.StatusForm.TileErrorCount, _failedTileCount);
		}

		#region Callback Functions

		private void ts_FailedRenderingTile(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref Exception exception)
		{
			// This count decides in DoFinishMap whether a retry pass starts.
			_failedTileCount++;
			exception = null;
		}

		private void ts_FinishRenderingMap(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
		{
			if(this.InvokeRequired)
			{
				// DoFinishMap changes the caption and opens forms, so it must run on the UI
				// thread.
				this.Invoke(new ThreadStart(this.DoFinishMap));
				return;
			}

			this.DoFinishMap();
		}

		private void ts_FinishRenderingTile(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
		{
			TimeSpan tileDuration = DateTime.Now - _beginTile;
			_tileRuns.Add(tileDuration);
			_cachedTileCount++;

			// The display refreshes only when more than 500 durations are batched, more than 5
			// seconds have passed, or a cancel is pending.
			if (_tileRuns.Count > 500 || (DateTime.Now - _lastUpdate).TotalSeconds > 5 || _cancel)
			{
				long totalTicks = 0;

				foreach (TimeSpan duration in _tileRuns)
				{
					totalTicks += duration.Ticks;
				}

				// The count is at least 1 here because a duration was just added.
				totalTicks /= _tileRuns.Count;

				// The counts differ after the first batch, and the new batch average is then
				// blended with the previous one: 200 ms and 100 ms give 150 ms.
				if (_cachedTileCount != _tileRuns.Count)
				{
					totalTicks = (totalTicks + _prevDuration.Ticks) / 2;
				}

				_prevDuration = new TimeSpan(totalTicks);
				// For example, 150 ms per tile with 1000 tiles left gives 150 s; a negative result
				// from overflow or from cached exceeding total becomes TimeSpan.MaxValue.
				TimeSpan leftTime = new TimeSpan(totalTicks * (_totalTileCount - _cachedTileCount));

				if (leftTime.Ticks < 0)
				{
					leftTime = TimeSpan.MaxValue;
				}

				_tileRuns.Clear();
				_lastUpdate = DateTime.Now;

				DisplayProgress(map, group, scaleindex, row, column, leftTime, ref cancel);
			}
		}
		
		private void ts_BeginRenderingTile(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
		{
			_beginTile = DateTime.Now;
		}

		private void ts_BeginRenderingScale(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
		{
		}

		private void ts_BeginRenderingGroup(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
		{
		}

		private void ts_BeginRenderingMap(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
		{
			// Only the cached count is reset when a map begins; the failure count and the timers
			// keep their values.
			_cachedTileCount = 0;
		}
		#endregion
		#endregion		
	}
}
