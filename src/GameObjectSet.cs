/*
 * Owns the containers one shooting session needs; other code reaches them through
 * gameCore.gameObjectSet. Initialize replaces every container with a new one, initializes the
 * player, fills each GameObjectCache with pre-built objects of its type and sets up bullet
 * drawing; Terminate drops the references again. TaskShooting calls Initialize in Start and
 * Terminate in End, so the fields are only usable between the two. Each frame TaskShooting also
 * moves the reserve lists' contents into the active lists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// オブジェクトマネージャおよび各オブジェクトの生成・初期化
    /// </summary>
    public class GameObjectSet
    {
        public Background background;
        public GameObjectManager gameObjectManager;
        public GameObjectPlayer gameObjectPlayer;

        /// <summary>
        /// Filled with 1024 GameObjectAttack objects by Initialize.
        /// </summary>
        public GameObjectCache gameObjectCacheAttack;          // 攻撃の汎用オブジェクト

        /// <summary>
        /// Each enemy cache in this group receives 64 objects of its own type from Initialize, 896
        /// in total across the fourteen caches.
        /// </summary>
        public GameObjectCache gameObjectCacheEnemy_S0000;     // 雑魚敵用
        public GameObjectCache gameObjectCacheEnemy_S0001;
        public GameObjectCache gameObjectCacheEnemy_S0002;
        public GameObjectCache gameObjectCacheEnemy_S0003;
        public GameObjectCache gameObjectCacheEnemy_S0004;
        public GameObjectCache gameObjectCacheEnemy_S0005;
        public GameObjectCache gameObjectCacheEnemy_S0006;
        public GameObjectCache gameObjectCacheEnemy_S0007;
        public GameObjectCache gameObjectCacheEnemy_M0000;     // 中敵用
        public GameObjectCache gameObjectCacheEnemy_M0001;
        public GameObjectCache gameObjectCacheEnemy_M0002;
        public GameObjectCache gameObjectCacheEnemy_M0003;
        public GameObjectCache gameObjectCacheEnemy_L0000;     // 強敵用
        public GameObjectCache gameObjectCacheEnemy_L0001;

        /// <summary>
        /// Each effect cache receives 256 objects of its type, 512 in total.
        /// </summary>
        public GameObjectCache gameObjectCacheEffect_ID0000;   // ID0000用
        public GameObjectCache gameObjectCacheEffect_ID0001;   // ID0001用

        /// <summary>
        /// Active lists that TaskShooting moves, checks for collisions and draws every frame.
        /// </summary>
        public List<GameObjectBase> listEnemy;
        public List<GameObjectBase> listPlayerAttack;
        public List<GameObjectBase> listEnemyAttack;
        public List<GameObjectBase> listEffect;
        
        /// <summary>
        /// Reserve lists gather objects during a frame. TaskShooting appends them to listEnemy,
        /// listEnemyAttack and listPlayerAttack after the move and collision passes, then clears
        /// them, so new objects first move on the next frame.
        /// </summary>
        public List<GameObjectBase> listReserveEnemy;
        public List<GameObjectBase> listReserveEnemyAttack;
        public List<GameObjectBase> listReservePlayerAttack;

        /// <summary>
        /// Cleared by TaskShooting at the start of every update, then passed to the player-attack
        /// and enemy-attack collision checks respectively.
        /// </summary>
        public GameObjectCollision collisionPlayerAttack;
        public GameObjectCollision collisionEnemyAttack;

        public AttackLibrary attackLibrary;
        public EffectLibrary effectLibrary;

        public StageManager stageManager;

        /// <summary>
        /// Created with the instance rather than in Initialize and left untouched by Terminate, so
        /// it survives Terminate and is set up again by every Initialize call.
        /// </summary>
        public CustomDrawManager_Bullet customDraw_Bullet = new CustomDrawManager_Bullet();

        /// <summary>
        /// 生成と初期化
        /// </summary>
        public void Initialize(GameCore gameCore)
        {
            // Every container is replaced with a fresh one, so a new session starts with empty
            // lists and newly filled caches.
            this.background = new Background();
            this.gameObjectManager = new GameObjectManager();
            this.gameObjectPlayer = new GameObjectPlayer();
            this.gameObjectCacheAttack = new GameObjectCache();
            this.gameObjectCacheEnemy_S0000 = new GameObjectCache();
            this.gameObjectCacheEnemy_S0001 = new GameObjectCache();
            this.gameObjectCacheEnemy_S0002 = new GameObjectCache();
            this.gameObjectCacheEnemy_S0003 = new GameObjectCache();
            this.gameObjectCacheEnemy_S0004 = new GameObjectCache();
            this.gameObjectCacheEnemy_S0005 = new GameObjectCache();
            this.gameObjectCacheEnemy_S0006 = new GameObjectCache();
            this.gameObjectCacheEnemy_S0007 = new GameObjectCache();
            this.gameObjectCacheEnemy_M0000 = new GameObjectCache();
            this.gameObjectCacheEnemy_M0001 = new GameObjectCache();
            this.gameObjectCacheEnemy_M0002 = new GameObjectCache();
            this.gameObjectCacheEnemy_M0003 = new GameObjectCache();
            this.gameObjectCacheEnemy_L0000 = new GameObjectCache();
            this.gameObjectCacheEnemy_L0001 = new GameObjectCache();
            this.gameObjectCacheEffect_ID0000 = new GameObjectCache();
            this.gameObjectCacheEffect_ID0001 = new GameObjectCache();
            this.listEnemy = new List<GameObjectBase>();
            this.listPlayerAttack = new List<GameObjectBase>();
            this.listEnemyAttack = new List<GameObjectBase>();
            this.listEffect = new List<GameObjectBase>();
            this.listReserveEnemy = new List<GameObjectBase>();
            this.listReserveEnemyAttack = new List<GameObjectBase>();
            this.listReservePlayerAttack = new List<GameObjectBase>();
            this.collisionPlayerAttack = new GameObjectCollision();
            this.collisionEnemyAttack = new GameObjectCollision();
            this.attackLibrary = new AttackLibrary();
            this.effectLibrary = new EffectLibrary();
            this.stageManager = new StageManager();
            // Only the player and customDraw_Bullet get an Initialize call here; the other objects
            // are just constructed.
            this.gameObjectPlayer.Initialize(gameCore);
            // 弾用
            for (int i = 0; i < 1024; i++)
            {
                // All pooled objects are constructed here at session start; each Cache call hands
                // one new object to its cache.
                this.gameObjectCacheAttack.Cache(new GameObjectAttack());
            }
            // 敵用
            for (int i = 0; i < 64; i++)
            {
                // One pass of this loop adds one object to each of the fourteen enemy caches, so
                // 64 passes give 64 of each.
                this.gameObjectCacheEnemy_S0000.Cache(new GameObjectEnemy_S0000());
                this.gameObjectCacheEnemy_S0001.Cache(new GameObjectEnemy_S0001());
                this.gameObjectCacheEnemy_S0002.Cache(new GameObjectEnemy_S0002());
                this.gameObjectCacheEnemy_S0003.Cache(new GameObjectEnemy_S0003());
                this.gameObjectCacheEnemy_S0004.Cache(new GameObjectEnemy_S0004());
                this.gameObjectCacheEnemy_S0005.Cache(new GameObjectEnemy_S0005());
                this.gameObjectCacheEnemy_S0006.Cache(new GameObjectEnemy_S0006());
                this.gameObjectCacheEnemy_S0007.Cache(new GameObjectEnemy_S0007());
                this.gameObjectCacheEnemy_M0000.Cache(new GameObjectEnemy_M0000());
                this.gameObjectCacheEnemy_M0001.Cache(new GameObjectEnemy_M0001());
                this.gameObjectCacheEnemy_M0002.Cache(new GameObjectEnemy_M0002());
                this.gameObjectCacheEnemy_M0003.Cache(new GameObjectEnemy_M0003());
                this.gameObjectCacheEnemy_L0000.Cache(new GameObjectEnemy_L0000());
                this.gameObjectCacheEnemy_L0001.Cache(new GameObjectEnemy_L0001());
            }
            // エフェクト用
            for (int i = 0; i < 256; i++)
            {
                // 256 passes give 256 objects of each effect type.
                this.gameObjectCacheEffect_ID0000.Cache(new GameObjectEffect_ID0000());
                this.gameObjectCacheEffect_ID0001.Cache(new GameObjectEffect_ID0001());
            }

            // ポイントスプライトの描画設定
            this.customDraw_Bullet.Initialize(gameCore);
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void Terminate()
        {
            // NULL代入でC#のGCに任せる
            this.background = null;
            // Every field Initialize sets, except customDraw_Bullet, is nulled, so using any of
            // them before the next Initialize throws NullReferenceException. TaskShooting.End
            // calls System.GC.Collect right after this.
            this.gameObjectManager = null;
            this.gameObjectPlayer = null;
            this.gameObjectCacheAttack = null;
            this.gameObjectCacheEnemy_S0000 = null;
            this.gameObjectCacheEnemy_S0001 = null;
            this.gameObjectCacheEnemy_S0002 = null;
            this.gameObjectCacheEnemy_S0003 = null;
            this.gameObjectCacheEnemy_S0004 = null;
            this.gameObjectCacheEnemy_S0005 = null;
            this.gameObjectCacheEnemy_S0006 = null;
            this.gameObjectCacheEnemy_S0007 = null;
            this.gameObjectCacheEnemy_M0000 = null;
            this.gameObjectCacheEnemy_M0001 = null;
            this.gameObjectCacheEnemy_M0002 = null;
            this.gameObjectCacheEnemy_M0003 = null;
            this.gameObjectCacheEnemy_L0000 = null;
            this.gameObjectCacheEnemy_L0001 = null;
            this.gameObjectCacheEffect_ID0000 = null;
            this.gameObjectCacheEffect_ID0001 = null;
            this.listEnemy = null;
            this.listPlayerAttack = null;
            this.listEnemyAttack = null;
            this.listEffect = null;
            this.listReserveEnemy = null;
            this.listReserveEnemyAttack = null;
            this.listReservePlayerAttack = null;
            this.collisionPlayerAttack = null;
            this.collisionEnemyAttack = null;
            this.attackLibrary = null;
            this.effectLibrary = null;
            this.stageManager = null;
        }
    }
}
