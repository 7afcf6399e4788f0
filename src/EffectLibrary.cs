/*
 * Spawns pooled visual effects at a given position. Each PublishEffect method fills the shared
 * scratch vectors at the end of the class and takes an object from one of two caches on
 * gameCore.gameObjectSet. It initializes that object and appends it to
 * gameCore.gameObjectSet.listEffect. GameObjectEffect_ID0000 objects take a rotation, a from/to
 * scale pair, two Vector4 values, a curve, a count and a texture. GameObjectEffect_ID0001 objects
 * take a uniform scale, two floats, a count and a texture. When a cache's Get returns null, that
 * effect is skipped without any error, and the rest of the method still runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TormeBex
{
    /// <summary>
    /// ゲーム固有の処理を管理するクラスです。
    /// </summary>
    public class EffectLibrary
    {
        /// <summary>
        /// 描画する効果に対して、パラメータを通知して表示させます。
        /// </summary>
        public void PublishEffect_ID0000( GameCore gameCore, Vector3 position, Texture2D textureEnergyball )
        {
            // 回転のパラメータを決定します。
            effectRotation.X = 0.0f;
            effectRotation.Y = 0.0f;
            // Random.Next excludes its upper bound, so Z is a whole number from 15 to 164,
            // converted to float.
            effectRotation.Z = gameCore.random.Next( 15, 165 );

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 48.0f;
            // From (48, 0, 0) to (0, 128, 0): the X extent falls from 48 to zero while Y grows
            // from zero to 128, over the count of 15 passed below with a Linear curve.
            effectScaleFrom.Y = 0.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 0.0f;
            effectScaleTo.Y = 128.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            // A null here means the cache gave no object, and this effect is dropped for this
            // call.
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.One,
                    GameObjectEffect_ID0000.Curve.Linear,
                    15,
                    textureEnergyball
                );
                // Initialize runs before Add, so the object is configured by the time it enters
                // listEffect.
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }


        /// <summary>
        /// Same random Z rotation and Linear curve as ID0000, but the scale grows from zero to 256
        /// on both X and Y, with a count of 30 instead of 15.
        /// </summary>
        public void PublishEffect_ID0001( GameCore gameCore, Vector3 position, Texture2D textureEnergyball )
        {
            // 回転のパラメータを決定します。
            effectRotation.X = 0.0f;
            effectRotation.Y = 0.0f;
            effectRotation.Z = gameCore.random.Next( 15, 165 );

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 0.0f;
            effectScaleFrom.Y = 0.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 256.0f;
            effectScaleTo.Y = 256.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.One,
                    GameObjectEffect_ID0000.Curve.Linear,
                    30,
                    textureEnergyball
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }

        /// <summary>
        /// Uses the second cache, GameObjectEffect_ID0001, with a uniform scale of 48 and a count
        /// of 240. It leaves effectRotation and the from/to scales untouched.
        /// </summary>
        public void PublishEffect_ID0002( GameCore gameCore, Vector3 position, Texture2D textureVolumeRenderingFlame )
        {
            // スケールのパラメータを決定します。
            effectScale.X = 48.0f;
            effectScale.Y = 48.0f;
            effectScale.Z = 48.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0001 gameObjectEffect = ( GameObjectEffect_ID0001 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0001.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectScale,
                    180.0f,
                    6.0f,
                    240,
                    textureVolumeRenderingFlame
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }

        /// <summary>
        /// Spawns two independent objects. The first is a uniform-80 GameObjectEffect_ID0001 with a
        /// count of 360. The second is a GameObjectEffect_ID0000 that grows from 0 to 512 with the
        /// Sin curve. If one cache is empty, the other object is still spawned.
        /// </summary>
        public void PublishEffect_ID0003( GameCore gameCore, Vector3 position, Texture2D textureVolumeRenderingFlame )
        {
            // スケールのパラメータを決定します。
            effectScale.X = 80.0f;
            effectScale.Y = 80.0f;
            effectScale.Z = 80.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0001 gameObjectEffectF = ( GameObjectEffect_ID0001 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0001.Get();
            if ( gameObjectEffectF != null )
            {
                gameObjectEffectF.Initialize
                    (
                    gameCore,
                    position,
                    effectScale,
                    180.0f,
                    0.0f,
                    360,
                    textureVolumeRenderingFlame
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffectF );
            }

            // 回転のパラメータを決定します。
            effectRotation.X = 0;
            effectRotation.Y = 0;
            effectRotation.Z = 0;

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 0.0f;
            effectScaleFrom.Y = 0.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 512.0f;
            effectScaleTo.Y = 512.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.Zero,
                    GameObjectEffect_ID0000.Curve.Sin,
                    120,
                    gameCore.textureFlareR
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }

        /// <summary>
        /// Spawns up to nine GameObjectEffect_ID0001 objects at the same position. The first has
        /// both float arguments at zero. Eight more are spread by the loop below, all with scale
        /// 128 and a count of 480.
        /// </summary>
        public void PublishEffect_ID0004( GameCore gameCore, Vector3 position, Texture2D textureVolumeRenderingFlame )
        {
            // スケールのパラメータを決定します。
            effectScale.X = 128.0f;
            effectScale.Y = 128.0f;
            effectScale.Z = 128.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0001 gameObjectEffect = ( GameObjectEffect_ID0001 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0001.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectScale,
                    0.0f,
                    0.0f,
                    480,
                    textureVolumeRenderingFlame
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }

            // スケールのパラメータを決定します。
            effectScale.X = 128.0f;
            effectScale.Y = 128.0f;
            effectScale.Z = 128.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            for ( int index = 0; index < 8; index++ )
            {
                gameObjectEffect = ( GameObjectEffect_ID0001 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0001.Get();
                if ( gameObjectEffect != null )
                {
                    gameObjectEffect.Initialize
                        (
                        gameCore,
                        position,
                        effectScale,
                        index * 45,
                        gameCore.random.Next( 50, 150 ) / 100.0f,
                        480,
                        textureVolumeRenderingFlame
                    );
                    gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
                }
            }
        }

        /// <summary>
        /// Takes no texture parameter. The scale shrinks from 64 × 64 to zero over a count of 15
        /// with a Linear curve and no rotation, using gameCore.textureRadioactiveraysG.
        /// </summary>
        public void PublishEffect_ID0005( GameCore gameCore, Vector3 position )
        {
            // 回転のパラメータを決定します。
            effectRotation.X = 0.0f;
            effectRotation.Y = 0.0f;
            effectRotation.Z = 0.0f;

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 64.0f;
            effectScaleFrom.Y = 64.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 0.0f;
            effectScaleTo.Y = 0.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.One,
                    GameObjectEffect_ID0000.Curve.Linear,
                    15,
                    gameCore.textureRadioactiveraysG
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }

        /// <summary>
        /// Same setup as the second object of ID0003: 0 to 512, Sin curve, Vector4.One to Zero,
        /// count 120. It uses gameCore.textureFlareG instead.
        /// </summary>
        public void PublishEffect_ID0006( GameCore gameCore, Vector3 position )
        {
            // 回転のパラメータを決定します。
            effectRotation.X = 0;
            effectRotation.Y = 0;
            effectRotation.Z = 0;

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 0.0f;
            effectScaleFrom.Y = 0.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 512.0f;
            effectScaleTo.Y = 512.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.Zero,
                    GameObjectEffect_ID0000.Curve.Sin,
                    120,
                    gameCore.textureFlareG
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }

        /// <summary>
        /// Grows from zero to 64 with the Sin curve over a count of 20, using
        /// gameCore.textureRadioactiveraysY.
        /// </summary>
        public void PublishEffect_ID0007( GameCore gameCore, Vector3 position )
        {
            // 回転のパラメータを決定します。
            effectRotation.X = 0;
            effectRotation.Y = 0;
            effectRotation.Z = 0;

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 0.0f;
            effectScaleFrom.Y = 0.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 64.0f;
            effectScaleTo.Y = 64.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.Zero,
                    GameObjectEffect_ID0000.Curve.Sin,
                    20,
                    gameCore.textureRadioactiveraysY
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }

        /// <summary>
        /// Identical to ID0007 except that the target scale is 128 instead of 64.
        /// </summary>
        public void PublishEffect_ID0008( GameCore gameCore, Vector3 position )
        {
            // 回転のパラメータを決定します。
            effectRotation.X = 0;
            effectRotation.Y = 0;
            effectRotation.Z = 0;

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 0.0f;
            effectScaleFrom.Y = 0.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 128.0f;
            effectScaleTo.Y = 128.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.Zero,
                    GameObjectEffect_ID0000.Curve.Sin,
                    20,
                    gameCore.textureRadioactiveraysY
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }

        /// <summary>
        /// Grows from zero to 128 with the Sin curve like ID0008, but over a count of 90 and with
        /// gameCore.textureFlareB.
        /// </summary>
        public void PublishEffect_ID0009( GameCore gameCore, Vector3 position )
        {
            // 回転のパラメータを決定します。
            effectRotation.X = 0;
            effectRotation.Y = 0;
            effectRotation.Z = 0;

            // スケールのパラメータを決定します。
            effectScaleFrom.X = 0.0f;
            effectScaleFrom.Y = 0.0f;
            effectScaleFrom.Z = 0.0f;
            effectScaleTo.X = 128.0f;
            effectScaleTo.Y = 128.0f;
            effectScaleTo.Z = 0.0f;

            // 効果オブジェクトを取得します。取得できたら、初期設定を行って表示リストに登録します。
            GameObjectEffect_ID0000 gameObjectEffect = ( GameObjectEffect_ID0000 )gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Get();
            if ( gameObjectEffect != null )
            {
                gameObjectEffect.Initialize
                    (
                    gameCore,
                    position,
                    effectRotation,
                    effectScaleFrom,
                    effectScaleTo,
                    Vector4.One,
                    Vector4.Zero,
                    GameObjectEffect_ID0000.Curve.Sin,
                    90,
                    gameCore.textureFlareB
                );
                gameCore.gameObjectSet.listEffect.Add( gameObjectEffect );
            }
        }


        // メンバー変数を定義します。
        Vector3 effectRotation = new Vector3( 0.0f, 0.0f, 0.0f );
        Vector3 effectScale = new Vector3( 0.0f, 0.0f, 0.0f );
        Vector3 effectScaleFrom = new Vector3( 0.0f, 0.0f, 0.0f );
        Vector3 effectScaleTo = new Vector3( 0.0f, 0.0f, 0.0f );

    }
}
