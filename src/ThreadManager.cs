/*
 * Wraps a worker thread with two lock-guarded flags for a per-frame handshake: the owner calls
 * ProcessStart and later waits in ProcessJoin, while the worker waits in ProcessBegin, does its
 * work and calls ProcessEnd. Join sets the exit flag, which releases both waits, and then blocks
 * until the worker returns.
 */
using System.Linq;
using System.Threading;

namespace TormeBex
{
	/// <summary>
	/// スレッド制御を行うクラス
	/// </summary>
	public class ThreadManager
	{
		private Thread thread;
		/// <summary>
		/// Set by ProcessStart and cleared by ProcessEnd; both waits read it under lock(this).
		/// </summary>
		private bool process;
		private bool exit;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ThreadManager(ThreadStart threadStart)
		{
			thread = new Thread(threadStart);
		}

		/// <summary>
		/// スレッドが実行可能なプロセッサーを割り当てる
		/// </summary>
		public void SetProcessorAffinity(int hardwareThread)
		{
			thread.SetProcessorAffinity(new int[] { hardwareThread });
		}

		/// <summary>
		/// スレッドを開始する
		/// </summary>
		public void Start()
		{
			thread.Start();
		}

		/// <summary>
		/// スレッドを終了する
		/// </summary>
		public void Join()
		{
			lock (this)
			{
				exit = true;
			}

			thread.Join();
		}

		/// <summary>
		/// プロセス開始
		/// </summary>
		public void ProcessStart()
		{
			lock (this)
			{
				process = true;
			}
		}

		/// <summary>
		/// プロセスが終了するまで、待つ
		/// </summary>
		public void ProcessJoin()
		{
			// Spins until the worker clears the flag or exit is set, yielding with Sleep(0) on
			// each pass rather than blocking.
			while (true)
			{
				bool OutFlag = false;

				lock (this)
				{
					if (exit == true)
					{
						OutFlag = true;
					}

					if (OutFlag == false && process == false)
					{
						OutFlag = true;
					}
				}

				Thread.Sleep(0);

				if (OutFlag == true)
				{
					break;
				}
			}
		}

		/// <summary>
		/// プロセスが開始されるまで、待つ
		/// </summary>
		public void ProcessBegin()
		{
			while (true)
			{
				bool OutFlag = false;

				lock (this)
				{
					if (exit == true)
					{
						OutFlag = true;
					}

					if (OutFlag == false && process == true)
					{
						OutFlag = true;
					}
				}

				Thread.Sleep(0);

				if (OutFlag == true)
				{
					break;
				}
			}
		}

		/// <summary>
		/// プロセスを終了する
		/// </summary>
		public void ProcessEnd()
		{
			lock (this)
			{
				process = false;
			}
		}

		/// <summary>
		/// 終了しているかどうかを返す
		/// </summary>
		public bool IsExit()
		{
			// Lets the worker loop see Join's request to stop.
			bool ret;
			lock (this)
			{
				ret = exit;
			}
			return ret;
		}
	}
}
