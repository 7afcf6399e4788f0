/*
 * Keeps spare enemy objects in a list so they can be reused. A destroyed enemy passes itself to
 * Cache, which appends it to the end of the list. Get removes and returns the entry at the front,
 * or returns null when the list is empty, so objects come back out in the order they were stored.
 * Both methods lock the list itself, so calls from different threads cannot interleave their
 * changes to it.
 */
using System.Collections.Generic;

namespace TormeBex
{
    /// <summary>
    /// ゲームオブジェクトのキャッシュ
    /// </summary>
    public class GameObjectCache
    {
        //*********************************************************************
        // ローカル変数
        //*********************************************************************
        
        /// <summary>キャッシュ物置</summary>
        public List<GameObjectBase> listGameObjectCache = new List<GameObjectBase>();

        //*********************************************************************
        // コンストラクタ
        //*********************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameObjectCache()
        {
        }

        //*********************************************************************
        // 内部メソッド群
        //*********************************************************************
        // -----------------------------------------------------------
        // キャッシュ系メソッド
        // -----------------------------------------------------------
        /// <summary>
        /// キャッシュします
        /// </summary>
        /// <param name="gameObject">指定したゲームオブジェクト</param>
        public void Cache(GameObjectBase gameObject)
        {
            lock (this.listGameObjectCache)
            {
                this.listGameObjectCache.Add(gameObject);
            }
        }

        /// <summary>
        /// ゲームオブジェクトを取得する
        /// </summary>
        /// <returns>ゲームオブジェクト</returns>
        public GameObjectBase Get()
        {
            GameObjectBase gameObject = null;
            lock (this.listGameObjectCache)
            {
                //内容物が無い場合は見つからない
                if (this.listGameObjectCache.Count == 0)
                {
                    gameObject = null;
                }
                else
                {
                    // Reading index 0 hands out the object that has waited longest.
                    gameObject = this.listGameObjectCache[0];
                }

                //利用する変数を消す
                if (gameObject != null)
                {
                    // Remove drops the first entry equal to the object, which is the one just read
                    // from index 0. Cache does not check for duplicates, so an object cached twice
                    // stays in the list once more and a later Get can return it again.
                    this.listGameObjectCache.Remove(gameObject);
                }
            }

            // The result is null when the cache was empty, so callers must check it before reusing
            // the object.
            return gameObject;

        }
    }
}
