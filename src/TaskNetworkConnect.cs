/*
 * Drives the network-match setup screen as a step machine keyed on uiStep. The steps are sign-in
 * guidance, a choice between system link and player match, then creating a session or searching
 * for one and choosing a host, before handing over to the shooting task. Start builds five widgets
 * whose messages reach Message through uiBridge. Message turns menu choices into step changes
 * through the Enter* methods, each of which hides every widget, fills and shows the one for its
 * step, makes it active and sets uiStep. Update polls the IAsyncResult of a pending create, find
 * or join and moves on once it completes; a return to the title is requested through uiCommand and
 * carried out in Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TormeBex
{
	//----------------------------------------
	/// <summary>
	/// TaskNetworkConnect
	/// </summary>
	//----------------------------------------
	public class TaskNetworkConnect : TaskBase
	{
		/// <summary>
		/// Set just before Update returns ExitTask; while it is true, Update skips the step logic.
		/// </summary>
		private bool isExit;
		public InputManager inputManager;
		public AudioManager audioManager;
		private GameCore gameCore;
		private UserInterfaceBridge uiBridge;
		private UserInterfaceText uiMessage;
		private UserInterfaceText uiHelp;
		private UserInterfaceList uiMatch;
		private UserInterfaceList uiConnect;
		private UserInterfaceList uiSession;
		/// <summary>
		/// -1 means no request. Message sets 0 to go back to the title, and Update acts on it in
		/// the Signin and Match steps, resetting it to -1.
		/// </summary>
		private int uiCommand = -1;
		/// <summary>
		/// The current screen. Message and Update both branch on it, and after Start only the
		/// Enter* methods change it.
		/// </summary>
		private TaskNetworkConnectStep uiStep = TaskNetworkConnectStep.Match;
		/// <summary>
		/// The five widgets, added in Start and cleared in End. Start adds without clearing, so
		/// each Start needs a matching End before the next one.
		/// </summary>
		List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();
		/// <summary>
		/// Chosen on the Match screen and passed to BeginCreate and BeginFind; EnterMatch resets it
		/// to SystemLink.
		/// </summary>
		private NetworkSessionType sessionType = NetworkSessionType.SystemLink;
		/// <summary>
		/// Filled by EndCreate or EndJoin just before switching to the shooting task.
		/// </summary>
		private NetworkSession networkSession;
		/// <summary>
		/// Result of the last search; its indices match the rows that EnterSessionSelect puts in
		/// uiSession.
		/// </summary>
		private AvailableNetworkSessionCollection availableSessions;
		/// <summary>
		/// The pending create, find or join, polled by Update in the matching step; EnterSignin
		/// clears it.
		/// </summary>
		private IAsyncResult asyncResult;
		private string stringStepSignin1 = "Please connect to Xbox LIVE.";
		private string stringStepSignin2 = "Display a guide with an A button, and signin.";
		private string stringStepMatch1 = "SYSTEM LINK";
		private string stringStepMatch2 = "PLAYER MATCH";
		private string stringStepMatch3 = "EXIT";
		private string stringStepConnect1 = "CREATE SESSION";
		private string stringStepConnect2 = "FIND SESSION";
		private string stringStepSessionCreate1 = "CREATING SESSION";
		private string stringStepSessionCreateError1 = "FAILED CREATE SESSION";
		private string stringStepSessionSearch1 = "SEARCHING SESSION";
		private string stringStepSessionSearchError1 = "FAILED FIND SESSION";
		private string stringStepSessionJoin1 = "CONNECTING SESSION";
		private string stringStepSessionJoinError1 = "FAILED CONNECT SESSION";

		//----------------------------------------
		/// <summary>
		/// タスクを開始する
		/// </summary>
		//----------------------------------------
		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 引数を覚える
			this.gameCore = gameCore;

			// フラグ初期化
			isExit = false;

			// マネージャを覚える
			inputManager = gameCore.inputManager;
			audioManager = gameCore.audioManager;

			// 入力マネージャを開始
			inputManager.Initialize(gameCore.currentPlayerIndex);

			// 音声マネージャを開始
			audioManager.Initialize();

			// UserInterface系初期化
			uiCommand = -1;
			uiStep = TaskNetworkConnectStep.Match;

			// UserInterfaceリストを初期化
			uiBridge = new UserInterfaceBridge(Message);
			// All rectangles are centred on this point; uiMatch, for example, spans X 440 to 840
			// and Y 286 to 434.
			int screenCenterX = 640;
			int screenCenterY = 360;

			// UserInterfaceを初期化
			uiMessage = new UserInterfaceText();
			// Each widget reports to Message through uiBridge.
			uiMessage.SetOwner(uiBridge);
			// Every widget starts hidden; the Enter* call at the end of Start shows the first
			// screen.
			uiMessage.SetStatus(UserInterfaceStatus.None);
			uiMessage.SetRect(screenCenterX - 500, screenCenterY - 56, screenCenterX + 500, screenCenterY + 56);
			uiMessage.SetTextMode(UserInterfaceText.TextMode.Normal);
			uiHelp = new UserInterfaceText();
			uiHelp.SetOwner(uiBridge);
			uiHelp.SetStatus(UserInterfaceStatus.None);
			uiHelp.SetRect(screenCenterX - 400, screenCenterY + 100 - 38, screenCenterX + 400, screenCenterY + 100 + 38);
			uiHelp.SetTextMode(UserInterfaceText.TextMode.Normal);
			uiMatch = new UserInterfaceList();
			uiMatch.SetOwner(uiBridge);
			uiMatch.SetStatus(UserInterfaceStatus.None);
			uiMatch.SetRect(screenCenterX - 200, screenCenterY - 74, screenCenterX + 200, screenCenterY + 74);
			uiMatch.SetTextMode(UserInterfaceList.TextMode.Normal);
			uiConnect = new UserInterfaceList();
			uiConnect.SetOwner(uiBridge);
			uiConnect.SetStatus(UserInterfaceStatus.None);
			uiConnect.SetRect(screenCenterX - 200, screenCenterY - 56, screenCenterX + 200, screenCenterY + 56);
			uiConnect.SetTextMode(UserInterfaceList.TextMode.Normal);
			uiSession = new UserInterfaceList();
			uiSession.SetOwner(uiBridge);
			uiSession.SetStatus(UserInterfaceStatus.None);
			uiSession.SetRect(screenCenterX - 200, screenCenterY - 164, screenCenterX + 200, screenCenterY + 164);
			uiSession.SetTextMode(UserInterfaceList.TextMode.Normal);

			// UserInterfaceを登録
			userinterfaceList.Add(uiMessage);
			userinterfaceList.Add(uiHelp);
			userinterfaceList.Add(uiMatch);
			userinterfaceList.Add(uiConnect);
			userinterfaceList.Add(uiSession);

			// UserInterfaceを始める
			UserInterfaceManager.Active(userinterfaceList, uiMatch);

			sessionType = NetworkSessionType.SystemLink;

			// サインインしていなければ案内を表示する
			if (!IsSignin())
			{
				EnterSignin();
				return;
			}

			// スタートに応じて初期処理
			EnterMatch();
		}

		//----------------------------------------
		/// <summary>
		/// タスクを終了する
		/// </summary>
		//----------------------------------------
		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 音を停止
			audioManager.Stop(soundBank);

			// UserInterfaceリストを終了
			userinterfaceList.Clear();
		}

		//----------------------------------------
		/// <summary>
		/// タスクを更新する
		/// </summary>
		//----------------------------------------
		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 入力を更新
			inputManager.Update();

			// ガイドが表示されている状態では動作しないように
			if (Guide.IsVisible)
			{
				// Returning here also skips audioManager.RequestExecute, so requested sounds are
				// not executed while the guide is open.
				return TaskReturnVal.None;
			}

			bool isSignin = false;

			// 実行状態終了になっていない
			if (isExit == false)
			{
				// サインインの状態取得
				isSignin = IsSignin();

				// 問い合わせ状態でサインインできていない場合
				if (uiStep != TaskNetworkConnectStep.Signin && isSignin == false)
				{
					// サインインの案内初期化
					EnterSignin();
				}

				// UserInterfaceを更新
				UserInterfaceManager.Update(gameTime, graphics, content, soundBank, gameCore, inputManager, userinterfaceList);

				// UserInterface用の処理
				switch (uiStep)
				{
					case TaskNetworkConnectStep.Signin:
						// サインインしたら正式な初期化
						if (isSignin == true)
						{
							// かい初期化
							EnterMatch();
						}

						// 音声コマンドで処理
						if (uiCommand == 0)
						{
							uiCommand = -1;
							isExit = true;
							gameCore.taskManager.SetNextTask(gameCore.taskTitle);
							return TaskReturnVal.ExitTask;
						}
						break;
					case TaskNetworkConnectStep.Match:
						// 音声コマンドで処理
						if (uiCommand == 0)
						{
							uiCommand = -1;
							isExit = true;
							gameCore.taskManager.SetNextTask(gameCore.taskTitle);
							return TaskReturnVal.ExitTask;
						}
						break;
					// セッションを作る
					case TaskNetworkConnectStep.SessionCreate:
						// IsCompleted is polled so that Update never blocks. EndCreate throws if
						// creation failed, and that sends the player to the error screen.
						if (asyncResult.IsCompleted == true)
						{
							try
							{
								networkSession = NetworkSession.EndCreate(asyncResult);
								isExit = true;
								gameCore.taskManager.SetNextTask(gameCore.taskShooting);
								return TaskReturnVal.ExitTask;
							}
							catch (Exception e)
							{
								EnterSessionCreateError();
							}
						}
						break;
					// セッションを検索する
					case TaskNetworkConnectStep.SessionSearch:
						if (asyncResult.IsCompleted == true)
						{
							try
							{
								// The returned collection may be empty; EnterSessionSelect treats
								// an empty result as a search failure. The previous search's
								// collection is disposed before it is replaced.
								if (availableSessions != null)
								{
									availableSessions.Dispose();
								}
								availableSessions = NetworkSession.EndFind(asyncResult);
								// The new collection is only shown if it holds at least one
								// session.
								EnterSessionSelect();
							}
							catch (Exception e)
							{
								EnterSessionSearchError();
							}
						}
						break;
					// セッションに参加する
					case TaskNetworkConnectStep.SessionJoin:
						// Handled like creation: a completed join leads to the shooting task, and
						// a throwing EndJoin leads to the join error screen.
						if (asyncResult.IsCompleted == true)
						{
							try
							{
								networkSession = NetworkSession.EndJoin(asyncResult);
								isExit = true;
								gameCore.taskManager.SetNextTask(gameCore.taskShooting);
								return TaskReturnVal.ExitTask;
							}
							catch (Exception e)
							{
								EnterSessionJoinError();
							}
						}
						break;
				}
			}

			// 音声リクエスト実行
			audioManager.RequestExecute(soundBank);

			return TaskReturnVal.None;
		}

		//----------------------------------------
		/// <summary>
		/// タスクを描画する
		/// </summary>
		//----------------------------------------
		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// UserInterfaceを描画
			UserInterfaceManager.Draw(gameTime, graphics, content, soundBank, gameCore, userinterfaceList);

			// フェード処理
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				// The fade parameter is scaled to a byte; for example, 0.5 gives 127 after
				// truncation.
				byte alpha = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);
				gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, alpha));
			}
		}

		//----------------------------------------
		/// <summary>
		/// 終了時に呼ばれる
		/// </summary>
		//----------------------------------------
		public void OnExiting()
		{
		}

		//----------------------------------------
		/// <summary>
		/// UserInterfaceからのコールバックメソッド
		/// </summary>
		//----------------------------------------
		public void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			// サウンド要求
			if (message == UserInterfaceMessage.Sound)
			{
				// リストを移動
				if (param1 == 0)
				{
					// 決定
					if (param2 == 0)
					{
						audioManager.RequestPlay("se_system_ok");
					}
					// キャンセル
					else if (param2 == 1)
					{
						audioManager.RequestPlay("se_system_cancel");
					}
				}
				// リスト選択
				else if (param1 == 1)
				{
					// 決定
					if (param2 == 0)
					{
						audioManager.RequestPlay("se_system_ok");
					}
					// キャンセル
					else if (param2 == 1)
					{
						audioManager.RequestPlay("se_system_cancel");
					}
					// 移動不可
					else if (param2 == 2)
					{
						audioManager.RequestPlay("se_system_cancel");
					}
				}
				// Sound messages only choose an effect; returning here keeps them out of the step
				// handling below.
				return;
			}

			// Step毎に処理
			switch (uiStep)
			{
				// サインインの案内
				case TaskNetworkConnectStep.Signin:
					// メッセージ処理
					if (message == UserInterfaceMessage.Command && userinterface == uiMessage)
					{
						// サインイン
						if (param1 == 0)
						{
							Guide.ShowSignIn(1, false);	// ガイド表示で１人サインイン、オンラインプロフィールのみ表示
						}
						// 戻る
						else if (param1 == 1)
						{
							// Update performs the actual return to the title on its next pass
							// through the Signin step.
							uiCommand = 0;
						}
					}
					break;
				// 対戦方法メニュー
				case TaskNetworkConnectStep.Match:
					// 選択
					if (message == UserInterfaceMessage.Command && userinterface == uiMatch)
					{
						// 決定
						if (param1 == 0)
						{
							// param2 is the row index in the order EnterMatch added the strings: 0
							// is system link, 1 is player match, 2 is exit.
							switch (param2)
							{
								// システムリンク
								case 0:
									sessionType = NetworkSessionType.SystemLink;
									EnterConnect();
									break;
								// プレイヤーマッチ
								case 1:
									sessionType = NetworkSessionType.PlayerMatch;
									EnterConnect();
									break;
								// 終了
								case 2:
									uiCommand = 0;
									break;
							}
						}
						// キャンセル
						else if (param1 == 1)
						{
							uiCommand = 0;
						}
					}
					break;
				// セッション接続方法
				case TaskNetworkConnectStep.Connect:
					// 選択
					if (message == UserInterfaceMessage.Command && userinterface == uiConnect)
					{
						// 決定
						if (param1 == 0)
						{
							// Rows 0 and 1 follow the order in which EnterConnect added the create
							// and find strings.
							switch (param2)
							{
								// create
								case 0:
									EnterSessionCreate();
									break;
								// find
								case 1:
									EnterSessionSearch();
									break;
							}
						}
						// キャンセル
						else if (param1 == 1)
						{
							// EnterMatch also resets sessionType to SystemLink.
							EnterMatch();
						}
					}
					break;
				// セッション作成に失敗
				case TaskNetworkConnectStep.SessionCreateError:
					// 確認
					if (message == UserInterfaceMessage.Command && userinterface == uiMessage && param1 == 0)
					{
						// Confirming any of the three error screens returns to the Connect menu
						// with the same sessionType.
						EnterConnect();
					}
					break;
				// セッション検索に失敗
				case TaskNetworkConnectStep.SessionSearchError:
					// 確認
					if (message == UserInterfaceMessage.Command && userinterface == uiMessage && param1 == 0)
					{
						EnterConnect();
					}
					break;
				// セッション選択
				case TaskNetworkConnectStep.SessionSelect:
					// 選択
					if (message == UserInterfaceMessage.Command && userinterface == uiSession)
					{
						// 決定
						if (param1 == 0)
						{
							// param2 is both the uiSession row and the index into
							// availableSessions, since EnterSessionSelect added one row per
							// session in enumeration order.
							EnterSessionJoin(param2);
						}
						// キャンセル
						else if (param1 == 1)
						{
							EnterConnect();
						}
					}
					break;
				// セッション接続に失敗
				case TaskNetworkConnectStep.SessionJoinError:
					// 確認
					if (message == UserInterfaceMessage.Command && userinterface == uiMessage && param1 == 0)
					{
						EnterConnect();
					}
					break;
			}
		}

		//----------------------------------------
		/// <summary>
		/// サインインの案内画面を表示する
		/// </summary>
		//----------------------------------------
		private void EnterSignin()
		{
			UiSetStatus(UserInterfaceStatus.None);
			uiMessage.Clear();
			uiMessage.Put(stringStepSignin1);
			uiMessage.Put(stringStepSignin2);
			uiMessage.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMessage);
			// Once asyncResult is cleared here, no create, find or join started earlier is polled
			// any more.
			asyncResult = null;
			uiStep = TaskNetworkConnectStep.Signin;
		}

		//----------------------------------------
		/// <summary>
		/// 対戦方法メニュー画面へ
		/// </summary>
		//----------------------------------------
		private void EnterMatch()
		{
			UiSetStatus(UserInterfaceStatus.None);
			uiMatch.Clear();
			uiMatch.Put(stringStepMatch1);
			uiMatch.Put(stringStepMatch2);
			uiMatch.Put(stringStepMatch3);
			uiMatch.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMatch);
			sessionType = NetworkSessionType.SystemLink;
			uiStep = TaskNetworkConnectStep.Match;
		}

		//----------------------------------------
		/// <summary>
		/// セッション接続方法画面へ
		/// </summary>
		//----------------------------------------
		private void EnterConnect()
		{
			UiSetStatus(UserInterfaceStatus.None);
			uiConnect.Clear();
			uiConnect.Put(stringStepConnect1);
			uiConnect.Put(stringStepConnect2);
			uiConnect.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiConnect);
			uiStep = TaskNetworkConnectStep.Connect;
		}

		//----------------------------------------
		/// <summary>
		/// セッション作成画面へ
		/// </summary>
		//----------------------------------------
		private void EnterSessionCreate()
		{
			try
			{
				// The arguments are the session type, at most 1 local gamer and at most 16 gamers
				// in all. No callback is passed, because Update polls asyncResult instead.
				asyncResult = NetworkSession.BeginCreate(sessionType, 1, 16, null, null);
			}
			catch (Exception e)
			{
				// A synchronous failure goes straight to the error screen, and uiStep never
				// becomes SessionCreate.
				EnterSessionCreateError();
				return;
			}
			UiSetStatus(UserInterfaceStatus.None);
			uiMessage.Clear();
			uiMessage.Put(stringStepSessionCreate1);
			uiMessage.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMessage);
			uiStep = TaskNetworkConnectStep.SessionCreate;
		}

		//----------------------------------------
		/// <summary>
		/// セッション作成失敗画面へ
		/// </summary>
		//----------------------------------------
		private void EnterSessionCreateError()
		{
			UiSetStatus(UserInterfaceStatus.None);
			uiMessage.Clear();
			uiMessage.Put(stringStepSessionCreateError1);
			uiMessage.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMessage);
			uiStep = TaskNetworkConnectStep.SessionCreateError;
		}

		//----------------------------------------
		/// <summary>
		/// セッション検索画面へ
		/// </summary>
		//----------------------------------------
		private void EnterSessionSearch()
		{
			try
			{
				// Searches for sessions of the chosen type with at most 1 local gamer and no
				// search properties; the result is polled in Update like creation.
				asyncResult = NetworkSession.BeginFind(sessionType, 1, null, null, null);
			}
			catch (Exception e)
			{
				EnterSessionSearchError();
				return;
			}
			UiSetStatus(UserInterfaceStatus.None);
			uiMessage.Clear();
			uiMessage.Put(stringStepSessionSearch1);
			uiMessage.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMessage);
			uiStep = TaskNetworkConnectStep.SessionSearch;
		}

		//----------------------------------------
		/// <summary>
		/// セッション検索失敗画面へ
		/// </summary>
		//----------------------------------------
		private void EnterSessionSearchError()
		{
			UiSetStatus(UserInterfaceStatus.None);
			uiMessage.Clear();
			uiMessage.Put(stringStepSessionSearchError1);
			uiMessage.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMessage);
			uiStep = TaskNetworkConnectStep.SessionSearchError;
		}

		//----------------------------------------
		/// <summary>
		/// セッション選択画面へ
		/// </summary>
		//----------------------------------------
		private void EnterSessionSelect()
		{
			// An empty search leaves nothing to pick, so it is shown as a search failure after the
			// collection is disposed.
			if (availableSessions.Count == 0)
			{
				availableSessions.Dispose();
				EnterSessionSearchError();
				return;
			}

			UiSetStatus(UserInterfaceStatus.None);
			uiSession.Clear();
			foreach (AvailableNetworkSession availableSession in availableSessions)
			{
				// One row per session, labelled with the host's gamertag.
				uiSession.Put(availableSession.HostGamertag);
			}
			uiSession.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiSession);
			uiStep = TaskNetworkConnectStep.SessionSelect;
		}

		//----------------------------------------
		/// <summary>
		/// セッション接続画面へ
		/// </summary>
		//----------------------------------------
		private void EnterSessionJoin(int session)
		{
			try
			{
				// Any exception thrown here, including one from the indexer, leads to the join
				// error screen instead of the SessionJoin step.
				asyncResult = NetworkSession.BeginJoin(availableSessions[session], null, null);
			}
			catch (Exception e)
			{
				EnterSessionJoinError();
				return;
			}
			UiSetStatus(UserInterfaceStatus.None);
			uiMessage.Clear();
			uiMessage.Put(stringStepSessionJoin1);
			uiMessage.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMessage);
			uiStep = TaskNetworkConnectStep.SessionJoin;
		}

		//----------------------------------------
		/// <summary>
		/// セッション接続失敗画面へ
		/// </summary>
		//----------------------------------------
		private void EnterSessionJoinError()
		{
			UiSetStatus(UserInterfaceStatus.None);
			uiMessage.Clear();
			uiMessage.Put(stringStepSessionJoinError1);
			uiMessage.SetStatus(UserInterfaceStatus.Show);
			UserInterfaceManager.Active(userinterfaceList, uiMessage);
			uiStep = TaskNetworkConnectStep.SessionJoinError;
		}

		//----------------------------------------
		/// <summary>
		/// UserInterfaceのステータスを設定
		/// </summary>
		//----------------------------------------
		private void UiSetStatus(UserInterfaceStatus uiStatus)
		{
			// Sets all five widgets at once; the Enter* methods pass None and then show only their
			// own widget.
			uiHelp.SetStatus(uiStatus);
			uiMessage.SetStatus(uiStatus);
			uiMatch.SetStatus(uiStatus);
			uiConnect.SetStatus(uiStatus);
			uiSession.SetStatus(uiStatus);
		}

		//----------------------------------------
		/// <summary>
		/// サインインの判定
		/// </summary>
		//----------------------------------------
		private bool IsSignin()
		{
			// Returns true as soon as one signed-in profile is on LIVE, so local-only profiles do
			// not count; with no profiles it returns false.
			if (SignedInGamer.SignedInGamers.Count > 0)
			{
				foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
				{
					if (gamer.IsSignedInToLive == true)
					{
						return	true;
					}
				}
			}
			return false;
		}
	}
}
