/*
 * Plays, stops and schedules sound cues from a sound bank. Play and Stop act at once and keep at
 * most one live cue per name in a Hashtable: Play stops and removes any cue already held under the
 * name before adding the new one, since Hashtable.Add throws on an existing key. RequestPlay and
 * RequestStop instead queue a name with a wait, using Track objects taken from a pool that
 * Initialize fills. RequestExecute counts the waits down, so a wait of 2 is carried out on the
 * third call. Plays are handled before stops in the same call, so a play and a stop for one name,
 * both at wait zero, leave the cue stopped.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    /// <summary>
    /// オーディオマネージャ
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// 内部クラス
        /// </summary>
        private class Track
        {
            /// <summary>
            /// The cue name, and the number of RequestExecute calls still to skip before acting on
            /// it.
            /// </summary>
            public string name;
            public int wait;
        }

        /// <summary>
        /// キュー格納ハッシュテーブル
        /// </summary>
        private Hashtable audio = new Hashtable();

        /// <summary>
        /// 再生要求リスト
        /// </summary>
        private List<Track> listRequestPlay = new List<Track>();

        /// <summary>
        /// 終了要求リスト
        /// </summary>
        private List<Track> listRequestStop = new List<Track>();

        /// <summary>
        /// 削除リスト（各リストの要素を削除するためのワーク用の使い回し）
        /// </summary>
        private List<Track> listRemove = new List<Track>();

        /// <summary>
        /// Trackキャッシュリスト
        /// </summary>
        private List<Track> listCache = new List<Track>();


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AudioManager()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Cueハッシュテーブルのリセット
            audio.Clear();

            // 要求リストのリセット
            listRequestPlay.Clear();
            listRequestStop.Clear();

            // リストの削除リストのリセット
            listRemove.Clear();

            // トラックのキャッシング作っちゃう
            for (int index = 0; index < 64; index++)
            {
                // The pool is appended to, not cleared, so each Initialize call adds 64 more
                // Tracks to whatever is already there.
                listCache.Add(new Track());
            }
        }

        /// <summary>
        /// 再生
        /// </summary>
        /// <param name="soundBank">SE</param>
        /// <param name="name">キュー名</param>
        public void Play(SoundBank soundBank, string name)
        {
            // キュー取得
            Cue cue = (Cue)audio[name];

            // キューが取得できたら
            if (cue != null)
            {
                // キューの停止
                cue.Stop(AudioStopOptions.Immediate);

                // 取得したキューをハッシュテーブルから削除
                audio.Remove(name);
            }

            // キュー取得
            cue = soundBank.GetCue(name);

            // 再生
            cue.Play();

            // ハッシュテーブルに格納
            audio.Add(name, cue);
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="soundBank">SE</param>
        /// <param name="name">キュー名</param>
        public void Stop(SoundBank soundBank, string name)
        {
            // キュー取得
            Cue cue = (Cue)audio[name];

            // キューが取得できたら
            if (cue != null)
            {
                // キューの停止
                cue.Stop(AudioStopOptions.Immediate);

                // 取得したキューをハッシュテーブルから削除
                audio.Remove(name);
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="soundBank">SE</param>
        public void Stop(SoundBank soundBank)
        {
            // ハッシュテーブルの中身を削除
            foreach (DictionaryEntry entry in audio)
            {
                // キュー停止
                Cue cue = (Cue)entry.Value;
                // Cues are stopped inside the loop, but the table is cleared only afterwards,
                // because changing a Hashtable while enumerating it throws.
                cue.Stop(AudioStopOptions.Immediate);
            }

            // ハッシュテーブルのクリア
            audio.Clear();
        }

        /// <summary>
        /// 再生要求
        /// </summary>
        /// <param name="name">キュー名</param>
        /// <param name="wait">ウエイト</param>
        public void RequestPlay(string name, int wait)
        {
            // キャッシュが終わってたら戻る
            if (listCache.Count == 0)
            {
                // When every pooled Track is in use, the play request is dropped without notice.
                return;
            }

            // リスト取得
            Track track = listCache[0];

            // パラメータの格納
            track.name = name;
            // The first pooled Track is filled in before the duplicate check; if a match is found
            // it stays in the pool and is overwritten by the next request. A match needs an equal
            // name and an equal current wait. Two RequestPlay("se_hit") calls in one frame give
            // one entry, but a wait-3 request made one frame after another (now at 2) is queued
            // separately.
            track.wait = wait;

            // 今のリストに存在しないか探す
            if (!IsExistTrack(listRequestPlay, track))
            {
                // 要求リストの存在しない場合
                // キャッシングリストからは削除
                listCache.Remove(track);

                // 再生リクエストしてねと通知
                listRequestPlay.Add(track);
            }
        }

        /// <summary>
        /// 再生要求
        /// </summary>
        /// <param name="name">キュー名</param>
        public void RequestPlay(string name)
        {
            // ウエイトゼロで再生リクエスト
            RequestPlay(name, 0);
        }

        /// <summary>
        /// 停止要求
        /// </summary>
        /// <param name="name">キュー名</param>
        /// <param name="wait">ウエイト</param>
        public void RequestStop(string name, int wait)
        {
            // キャッシュが終わってたら戻る
            if (listCache.Count == 0)
            {
                // An empty pool drops stop requests in the same way.
                return;
            }

            // リスト取得
            Track track = listCache[0];

            // パラメータの格納
            track.name = name;
            // Duplicates are checked only against pending stops, so a stop and a play for one name
            // can both be queued.
            track.wait = wait;

            // 今のリストに存在しないか探す
            if (!IsExistTrack(listRequestStop, track))
            {
                // 要求リストの存在しない場合
                // キャッシングリストからは削除
                listCache.Remove(track);

                // 停止リクエストしてねと通知
                listRequestStop.Add(track);
            }
        }

        /// <summary>
        /// 停止要求
        /// </summary>
        /// <param name="name">キュー名</param>
        public void RequestStop(string name)
        {
            // ウエイトゼロで停止リクエスト
            RequestStop(name, 0);
        }

        /// <summary>
        /// 要求実行
        /// </summary>
        /// <param name="soundBank">サウンドバンク</param>
        public void RequestExecute(SoundBank soundBank)
        {
            // 再生要求リストを処理
            foreach (Track track in listRequestPlay)
            {
                // ウエイトがゼロだったら
                if (track.wait == 0)
                {
                    // SEを再生
                    Play(soundBank, track.name);

                    // 再生リクエストリストから削除リクエスト
                    listRemove.Add(track);
                }
                else
                {
                    // ウエイトを減らして持ち越し
                    track.wait--;
                }
            }

            // 再生リクエストリストからの削除
            foreach (Track track in listRemove)
            {
                // 再生リクエストリストから削除
                listRequestPlay.Remove(track);

                // キャッシュリストに戻す
                listCache.Add(track);
            }

            // 削除リストをクリア
            listRemove.Clear();


            // 停止要求リストを処理
            foreach (Track track in listRequestStop)
            {
                // ウエイトがゼロだったら
                if (track.wait == 0)
                {
                    // SEを停止
                    Stop(soundBank, track.name);

                    // 停止リクエストリストから削除リクエスト
                    listRemove.Add(track);
                }
                else
                {
                    // ウエイトを減らして持ち越し
                    track.wait--;
                }
            }

            // 停止リクエストリストからの削除
            foreach (Track track in listRemove)
            {
                // 停止リクエストリストから削除
                listRequestStop.Remove(track);

                // キャッシュリストに戻す
                listCache.Add(track);
            }

            // 削除リストをクリア
            listRemove.Clear();
        }

        /// <summary>
        /// Returns true when the list holds a Track with the same name and the same wait value,
        /// whether or not it is the same object.
        /// </summary>
        private bool IsExistTrack(List<Track> listTrack, Track track)
        {
            if(listTrack.Any(w => ((w.name == track.name)&&(w.wait == track.wait))) == true)
            {
                return true;
            }

            return false;
        }
	}
}
