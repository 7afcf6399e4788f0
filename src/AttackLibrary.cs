/*
 * Builds attack executors by name. The constructor registers one creation delegate per key in a
 * Hashtable. GetAttackExecutor looks up a key and invokes its delegate with the game core, so each
 * request gets a newly built AttackExecutor with its own pattern objects. Each creation method
 * sets timing values and a speed, initializes one or two patterns with a texture and an optional
 * sound cue name, sets their parameters and registers them in the executor's slots.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    public class AttackLibrary
    {
        /// <param name="gameCore">ゲームコアクラス</param>
        private delegate AttackExecutor AttackExecutorCreate(GameCore gameCore);

        /// <summary>
        /// 生成デリゲートのハッシュテーブル
        /// </summary>
        private Hashtable attackExecutorCreate = new Hashtable();

        /// <summary>
        /// The keys are fixed here. Hashtable.Add throws on a repeated key, so each name may appear
        /// only once.
        /// </summary>
        public AttackLibrary()
        {
            this.attackExecutorCreate.Add("player_ID0000", new AttackExecutorCreate(Attack_ID0000P));
            this.attackExecutorCreate.Add("player_ID0001", new AttackExecutorCreate(Attack_ID0001P));
            this.attackExecutorCreate.Add("enemy_ID0000", new AttackExecutorCreate(Attack_ID0000E));
            this.attackExecutorCreate.Add("enemy_ID0001", new AttackExecutorCreate(Attack_ID0001E));
            this.attackExecutorCreate.Add("enemy_ID0002", new AttackExecutorCreate(Attack_ID0002E));
        }

        public AttackExecutor GetAttackExecutor(GameCore gameCore, string name)
        {
            // The Hashtable indexer yields null for a missing key, so an unknown name reaches the
            // null check below instead of throwing.
            AttackExecutorCreate create = (AttackExecutorCreate)attackExecutorCreate[name];

            if(create == null)
            {
                return null;
            }

            // The delegate runs on every request, so two callers asking for the same name never
            // share pattern state.
            return create(gameCore);
        }

        /// <summary>
        /// プレイヤーデフォルト攻撃
        /// </summary>
        private AttackExecutor Attack_ID0000P(GameCore gameCore)
        {
            int frame = 16;
            int delay = 0;
            int attackFrameEnd = 16;
            int interval = 4;

            float speed = 24;

            // Two slots: an ID0001 and an ID0002 pattern. They share the same 16-frame timing,
            // speed 24, blue energy ball texture and "se_shoot" cue, and differ in one positional
            // argument (0 against 180) and in their SetParam values.
            AttackExecutor retVal = new AttackExecutor("PlayerAttack1", 2);

            // 攻撃パターン定義
            AttackPattern_ID0001 attack0 = new AttackPattern_ID0001();
            AttackPattern_ID0002 attack1 = new AttackPattern_ID0002();

            // 攻撃パターン生成
            attack0.Initialize(gameCore, frame, interval, delay, attackFrameEnd, 1, 0, 1, 16, 0, speed, AttackPatternDirectionMode.Normal, null, null, gameCore.textureEnergyballB, "se_shoot");
            attack0.SetParam(1, 45);

            attack1.Initialize(gameCore, frame, interval, delay, attackFrameEnd, 1, 0, 1, 16, 180, speed, AttackPatternDirectionMode.Normal, null, null, gameCore.textureEnergyballB, "se_shoot");
            attack1.SetParam(0, 60);

            // 攻撃パターンの登録
            retVal.SetAttackPattern(0, attack0);
            retVal.SetAttackPattern(1, attack1);

            return retVal;
        }

        private AttackExecutor Attack_ID0001P(GameCore gameCore)
        {
            int frame = 16;
            int delay = 0;
            int attackFrameEnd = 16;
            int interval = 4;

            float speed = 16;

            // A single pattern with speed 16. The eighth Initialize argument is 4 here, where the
            // first player attack passes 1.
            AttackExecutor retVal = new AttackExecutor("PlayerAttack2", 1);

            // 攻撃パターン定義
            AttackPattern_ID0001 attack0 = new AttackPattern_ID0001();

            // 攻撃パターン生成
            attack0.Initialize(gameCore, frame, interval, delay, attackFrameEnd, 1, 0, 4, 16, 0, speed, AttackPatternDirectionMode.Normal, null, null, gameCore.textureEnergyballB, "se_shoot");
            attack0.SetParam(0, 0);

            // 攻撃パターンの登録
            retVal.SetAttackPattern(0, attack0);

            return retVal;
        }

        private AttackExecutor Attack_ID0000E(GameCore gameCore)
        {
            // One Target-mode pattern on a 120-frame cycle whose interval also equals 120, with
            // speed 4, the red energy ball texture and no sound cue.
            AttackExecutor retVal = new AttackExecutor("EnemyAttack1", 1);

            // 攻撃パターン定義
            AttackPattern_ID0000 attack0 = new AttackPattern_ID0000();

            int frame = 120;
            int delay = 0;
            int attackFrameEnd = 120;
            int interval = 120;

            float speed = 4;

            // 攻撃パターン生成
            attack0.Initialize(gameCore, frame, interval, delay, attackFrameEnd, 1, 0, 1, 16, 0, speed, AttackPatternDirectionMode.Target, null, null, gameCore.textureEnergyballR, null);
            attack0.SetParam(8);

            // 攻撃パターンの登録
            retVal.SetAttackPattern(0, attack0);

            return retVal;
        }

        private AttackExecutor Attack_ID0001E(GameCore gameCore)
        {
            // Same timing, speed and Target mode as the first enemy attack, but built from an
            // ID0002 pattern with SetParam(0, 30).
            AttackExecutor retVal = new AttackExecutor("EnemyAttack2", 1);

            // 攻撃パターン定義
            AttackPattern_ID0002 attack0 = new AttackPattern_ID0002();

            int frame = 120;
            int delay = 0;
            int attackFrameEnd = 120;
            int interval = 120;

            float speed = 4;

            // 攻撃パターン生成
            attack0.Initialize(gameCore, frame, interval, delay, attackFrameEnd, 1, 0, 1, 16, 0, speed, AttackPatternDirectionMode.Target, null, null, gameCore.textureEnergyballR, null);
            attack0.SetParam(0, 30);

            // 攻撃パターンの登録
            retVal.SetAttackPattern(0, attack0);

            return retVal;
        }

        private AttackExecutor Attack_ID0002E(GameCore gameCore)
        {
            // Two ID0002 patterns that mirror each other. Their positional values 165 and 195 sit
            // 15 either side of 180, and their actions take 180 and -180 with the same second
            // value of 90.
            AttackExecutor retVal = new AttackExecutor("EnemyAttack3", 2);

            // 攻撃パターン定義
            AttackPattern_ID0002 attack0 = new AttackPattern_ID0002();
            AttackPattern_ID0002 attack1 = new AttackPattern_ID0002();

            AttackPatternAction_ID0001 action0 = new AttackPatternAction_ID0001(180, 90);
            AttackPatternAction_ID0001 action1 = new AttackPatternAction_ID0001(-180, 90);

            // Each 480-frame run fires every 5 frames from frame 120 to frame 300.
            int frame = 480;
            int delay = 120;
            int attackFrameEnd = 300;
            int interval = 5;

            float speed = 4;

            // 攻撃パターン生成
            attack0.Initialize(gameCore, frame, interval, delay, attackFrameEnd, 1, 0, 1, 16, 165, speed, AttackPatternDirectionMode.Normal, action0, null, gameCore.textureEnergyballR, null);
            attack0.SetParam(0, 30);
            attack1.Initialize(gameCore, frame, interval, delay, attackFrameEnd, 1, 0, 1, 16, 195, speed, AttackPatternDirectionMode.Normal, action1, null, gameCore.textureEnergyballR, null);
            attack1.SetParam(0, 30);

            // 攻撃パターンの登録
            retVal.SetAttackPattern(0, attack0);
            retVal.SetAttackPattern(1, attack1);

            return retVal;
        }
    }
}
