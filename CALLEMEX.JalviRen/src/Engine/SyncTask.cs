/*
 * Uploads schema and readings to the analytics service as a retryable online task, reporting each
 * stage through static events. Sync makes the client and syncs the schema once, then uploads in
 * chunks until all counted readings are sent. After a failed run, FailedAttempt cuts the chunk
 * size to a quarter and retries until it drops below the minimum. Errors other than IO or web
 * errors turn off this throttling.
 */
using System;
using System.Diagnostics;
using CALLEMEX.Analytics;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Engine
{
	internal class SyncTask : OnlineTask, IDisposable
	{
		/// <summary>
		/// Besides being the smallest chunk, this value is also used as the factor 100 when
		/// progress is turned into a percent.
		/// </summary>
		private const int MIN_CHUNK = 100;
		/// <summary>
		/// Zero means upload everything in one call.
		/// </summary>
		private int chunk;
		private int total;
		/// <summary>
		/// Kept across attempts, so progress resumes after a throttled retry.
		/// </summary>
		private int cur;
		private bool finishedSchemaSync;
		private Analytics.AnalyticsClient client;
		private bool sentBeginSync;
		private bool tried = false;
		private bool throttle = true;

		internal static event Action BeginSync;
		internal static event Action EndSync;
		internal static event Action FailSync;
		internal static event Action BeginSchemaSync;
		internal static event Action BeginUpload;
		internal static event Action FinishedChunk;
		internal static event Action<int> DataUploadProgressChanged;
		internal static event Action<int> Throttle;

		public SyncTask()
		{
			this.action = Sync;
			this.curAttempt = 0;
			this.attempts = 5;
			this.total = AnalyticsSync.UploadCount();
			this.chunk = 0;
			this.cur = 0;
			this.finishedSchemaSync = false;
			this.throttle = true;
		}


		/// <summary>
		/// Example: 1000 readings give a chunk of 250, then 62, which is below 100, so the sync
		/// fails. Plain attempt counting applies only if Sync never ran; once it has run and
		/// throttling is off, no retry is made.
		/// </summary>
		public override bool FailedAttempt(OnlineTaskArgs args)
		{
			bool retry = false;
			curAttempt++;
			if (tried)
			{
				if (throttle)
				{
					if (chunk == 0)
						chunk = this.total;
					chunk = chunk / 4;
					if (chunk < SyncTask.MIN_CHUNK)
					{
						retry = false;
						OnFailSync();
					}
					else
					{
						retry = true;
						Trace.TraceWarning("Throttling to {0} points", chunk);
						OnDataUploadProgressChanged((int)Math.Round(100 * ((double)cur / (double)total)));
						OnThrottle(chunk);
					}
				}
			}
			else
				retry = curAttempt < attempts;

			if (!retry)
				OnFail(args);
			return retry;
		}

		private static void OnBeginSync()
		{
			if (BeginSync != null)
				BeginSync();
		}

		private static void OnEndSync()
		{
			if (EndSync != null)
				EndSync();
		}

		private static void OnFailSync()
		{
			if (FailSync != null)
				FailSync();
		}

		private static void OnBeginSchemaSync()
		{
			if (BeginSchemaSync != null)
				BeginSchemaSync();
		}

		private static void OnBeginUpload()
		{
			if (BeginUpload != null)
				BeginUpload();
		}

		private static void OnDataUploadProgressChanged(int progress)
		{
			if (DataUploadProgressChanged != null)
				DataUploadProgressChanged(progress);
		}

		private static void OnThrottle(int progress)
		{
			if (Throttle != null)
				Throttle(progress);
		}

		private static void OnFinishedChunk()
		{
			if (FinishedChunk != null)
				FinishedChunk();
		}

		private void Sync(object sender, OnlineTaskArgs arg)
		{
			// From here on, failures are handled by throttling, not by attempt count.
			tried = true;

			if (!sentBeginSync)
			{
				OnBeginSync();
				sentBeginSync = true;
			}

			if ( client == null )
			{
				try
				{
					APIClientInfo destination = APIDestinationConfigurationHandler.GetAPIDestinaton(AppSettings.APIServerName);
					// This generic exception matches none of the catches below, so throttling
					// stays on.
					if (destination == null)
						throw new Exception();
					this.client = new AnalyticsClient(destination, AppSettings.GatewayID, AppSettings.GatewayKey, Program.UserAgent);
				}
				catch (System.IO.IOException)
				{
					throw;
				}
				catch (System.Net.WebException)
				{
					throw;
				}
				catch (System.Security.Authentication.AuthenticationException e)
				{
					// Credential errors are not retried with smaller chunks.
					throttle = false;
					throw e;
				}
			}
			if (!finishedSchemaSync)
			{
				OnBeginSchemaSync();
				try
				{
					AnalyticsSync.SchemaSync(client);
					finishedSchemaSync = true;
				}
				catch (System.IO.IOException)
				{
					throw;
				}
				catch (System.Net.WebException)
				{
					throw;
				}
				catch (System.Exception)
				{
					throttle = false;
					throw;
				}
			}
			try
			{
				do
				{
					OnBeginUpload();
					// Example: with 1000 readings and cur at 250, a callback value of 100 reports
					// 35 percent.
					AnalyticsSync.UploadData(client, chunk, curAttempt, progress => OnDataUploadProgressChanged(Math.Min(99, (int)Math.Round((double)(MIN_CHUNK * (progress + cur)) / total))));
					if (chunk == 0)
						cur = total;
					else
						cur += chunk;
					OnFinishedChunk();
					// The value is capped at 99; the final 100 comes from EndSync handlers.
					OnDataUploadProgressChanged(Math.Min(99, (int)Math.Round((double)(MIN_CHUNK * cur) / total)));

				} while (cur < total);
			}
			catch (System.IO.IOException)
			{
				throw;
			}
			catch (System.Net.WebException)
			{
				throw;
			}
			catch (System.Exception)
			{
				throttle = false;
				throw;
			}
			OnEndSync();
		}

		/// <summary>
		/// Releases the client made by Sync, if any.
		/// </summary>
		public void Dispose()
		{
			if (this.client != null)
				this.client.Dispose();
		}

	} //SyncTask
} //JalviRen.Engine
