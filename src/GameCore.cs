/*
 * Loads and holds the game's shared resources and passes them to a task manager that runs the
 * game's flow. The constructor sets up the graphics device and adds a gamer services component.
 * Initialize opens the audio engine and banks, creates every task, and builds the TaskManager
 * around the startup task. LoadGraphicsContent then loads the models, textures, effects and
 * scripts, builds the material arrays, and hands the two novel tasks their scripts, so it must run
 * after Initialize. Update and Draw pass the graphics manager, content manager, sound bank and
 * this instance to the TaskManager, so every task reads the same public fields. Update returns
 * Exit when the TaskManager asks to quit, and otherwise updates the audio engine once per frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace TormeBex
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameCore
    {
        //  ゲームループで参照するメンバ変数
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Kept from the constructor. Every resource in LoadGraphicsContent is loaded through it,
        /// and it is passed to the TaskManager on creation and again on each Update and Draw.
        /// </summary>
        ContentManager content;
        /// <summary>
        /// Created in Initialize and updated there once and again in each Update call. It is
        /// disposed only by a full unload, so Update must not run after that unless Initialize runs
        /// again.
        /// </summary>
        AudioEngine audioEngine;
        /// <summary>
        /// Both banks are bound to audioEngine in Initialize and disposed with it. audioBank is
        /// opened through the streaming form of the WaveBank constructor, while waveBank is loaded
        /// whole.
        /// </summary>
        WaveBank audioBank, waveBank;
        /// <summary>
        /// Passed into the TaskManager on creation and on every Update and Draw, so tasks reach
        /// cues through it rather than through the engine.
        /// </summary>
        SoundBank soundBank;

        //  入力系管理メンバ
        public InputManager inputManager = new InputManager();

        //  サウンド系管理メンバ
        public AudioManager audioManager = new AudioManager();

        //  オブジェクト管理メンバ
        public GameObjectSet gameObjectSet = new GameObjectSet();

        //  プレイヤーインデックス
        public PlayerIndex currentPlayerIndex;

        //  タスクの管理
        public TaskStartup taskStartup;
        /// <summary>
        /// Each task object is created once in Initialize and kept here, so tasks and the manager
        /// can reach one another through this instance.
        /// </summary>
        public TaskTitle taskTitle;
        public TaskShooting taskShooting;
        public TaskResult taskResult;
        /// <summary>
        /// taskIntroduction and taskCredit are two instances of the same novel task type. They
        /// differ only in the script list each receives in LoadGraphicsContent.
        /// </summary>
        public TaskScenarioNovel taskIntroduction;
        public TaskScenarioNovel taskCredit;
        public TaskNetworkConnect taskNetworkConnect;
        /// <summary>
        /// Built in Initialize with taskStartup as its first task. Update, Draw and OnExiting all
        /// forward to it, so none of them may run before Initialize.
        /// </summary>
        public TaskManager taskManager;

        //  描画の管理
        public DrawManager drawManager;

        //  ランダムクラス
        public Random random;

        //  モデル格納用
        public Model modelSprite3D, modelVolumeRendering, modelCube;

        //  テクスチャ格納用
        public Texture2D textureEnergyballR;
        /// <summary>
        /// Colour variants are kept as separate fields with the suffixes R, G, B, P and Y; the same
        /// suffix set repeats for the radioactive rays, magic circle, magic spell and volume flame
        /// textures.
        /// </summary>
        public Texture2D textureEnergyballG;
        public Texture2D textureEnergyballB;
        public Texture2D textureEnergyballP;
        public Texture2D textureEnergyballY;
        public Texture2D textureFlareR;
        public Texture2D textureFlareG;
        public Texture2D textureFlareB;
        public Texture2D textureRadioactiveraysR;
        public Texture2D textureRadioactiveraysG;
        public Texture2D textureRadioactiveraysB;
        public Texture2D textureRadioactiveraysP;
        public Texture2D textureRadioactiveraysY;
        public Texture2D textureMagiccircleR;
        public Texture2D textureMagiccircleG;
        public Texture2D textureMagiccircleB;
        public Texture2D textureMagiccircleP;
        public Texture2D textureMagiccircleY;
        public Texture2D textureMagicspellR;
        public Texture2D textureMagicspellG;
        public Texture2D textureMagicspellB;
        public Texture2D textureMagicspellP;
        public Texture2D textureMagicspellY;
        public Texture2D textureVolumeRenderingFlameR;
        public Texture2D textureVolumeRenderingFlameG;
        public Texture2D textureVolumeRenderingFlameB;
        public Texture2D textureVolumeRenderingFlameP;
        public Texture2D textureVolumeRenderingFlameY;
        public Texture2D textureExplosionMask;
        public Texture2D textureCube;
        public Texture2D textureCubeNormal;
        /// <summary>
        /// User interface textures for the frame, cursor and list scroll bar, loaded alongside the
        /// fonts in LoadGraphicsContent.
        /// </summary>
        public Texture2D textureUserinterfaceFrame;
        public Texture2D textureUserinterfaceCursor;
        public Texture2D textureUserinterfaceListScroll;
        /// <summary>
        /// Bitmap font sheets. The two Jp sheets are also gathered, in order, into
        /// textureFontJpSet.
        /// </summary>
        public Texture2D textureFont;
        public Texture2D textureFontJp0;
        public Texture2D textureFontJp1;
        /// <summary>
        /// Holds textureFontJp0 at index 0 and textureFontJp1 at index 1. It is built only after
        /// both sheets are loaded, so it is null until LoadGraphicsContent runs with loadAllContent
        /// true.
        /// </summary>
        public Texture2D[] textureFontJpSet;
        /// <summary>
        /// A volume texture, loaded through the Texture3D overload of Load rather than as a 2D
        /// texture.
        /// </summary>
        public Texture3D textureVolumeRenderingNoise;

        //  エフェクト格納用
        public Effect effectColor;
        /// <summary>
        /// Every effect is loaded before the material arrays are built. This matters because
        /// CreateMaterialSet reads effectPhong and effectNormalMap at call time; if the loads came
        /// later, those materials would hold null.
        /// </summary>
        public Effect effectExplosion;
        public Effect effectLava;
        public Effect effectLightning;
        public Effect effectNormalMap;
        /// <summary>
        /// Shared by every ship and enemy material set, so a parameter change on this one Effect
        /// object reaches all of them.
        /// </summary>
        public Effect effectPhong;
        public Effect effectPhongReflection;
        public Effect effectSprite2D;
        public Effect effectSprite3D;
        public Effect effectTextureMap;

        //  スクリプト格納用
        public List<string> xmlIntroduction;
        /// <summary>
        /// Handed to taskCredit through SetScript at the end of LoadGraphicsContent.
        /// </summary>
        public List<string> xmlCredit;
        /// <summary>
        /// Loaded with the other scripts, but not passed to any task in this class.
        /// </summary>
        public List<string> xmlScenario0;
        /// <summary>
        /// String-to-string map read from content and used only to build fontDictionary.
        /// </summary>
        public Dictionary<string, string> xmlFontJp;

        //  フォント辞書
        public FontDictionary fontDictionary;

        //  ステージモデル格納用
        public Model modelBackground;
        /// <summary>
        /// Each model below has a MaterialSet array of its own, declared further down with a
        /// matching number in its name.
        /// </summary>
        public Model modelGnType01, modelGnType02, modelGnType03, modelGnType04;
        public Model modelEnemy00, modelEnemy01, modelEnemy02, modelEnemy03, modelEnemy04;
        public Model modelEnemy05, modelEnemy06, modelEnemy07, modelEnemy08, modelEnemy09;
        public Model modelEnemy10, modelEnemy11, modelEnemy12;

        //  ステージテクスチャ・マテリアル格納用
        public Texture2D textureScreen, textureTitle, texturePilot, textureResult;
        /// <summary>
        /// Background colour and normal textures. They become tex0 and tex1 of the single
        /// background material.
        /// </summary>
        public Texture2D textureBackground, textureBackgroundNormal;
        public TextureCube textureBackgroundCube;
        /// <summary>
        /// Each of these arrays is created in LoadGraphicsContent with a fixed length; nothing in
        /// this class resizes them.
        /// </summary>
        public MaterialSet[] materialSetBackground;
        public MaterialSet[] materialSetGnType01;
        public MaterialSet[] materialSetGnType02;
        public MaterialSet[] materialSetGnType03;
        public MaterialSet[] materialSetGnType04;
        public MaterialSet[] materialSetEnemy00;
        public MaterialSet[] materialSetEnemy01, materialSetEnemy02, materialSetEnemy03, materialSetEnemy04;
        public MaterialSet[] materialSetEnemy05, materialSetEnemy06, materialSetEnemy07, materialSetEnemy08, materialSetEnemy09;
        /// <summary>
        /// The last three enemy arrays hold seven, seven and six entries.
        /// </summary>
        public MaterialSet[] materialSetEnemy10, materialSetEnemy11, materialSetEnemy12;

        //  行列
        public Matrix matrixView;
        /// <summary>
        /// None of these three matrices is assigned in this class. Code holding this instance, such
        /// as the tasks, can set and read them.
        /// </summary>
        public Matrix matrixViewInverse;
        public Matrix matrixProjection;

        //  コンストラクタ
        public GameCore(GraphicsDeviceManager graphics, ContentManager content, Game game)
        {
            // Kept for later use by Initialize, LoadGraphicsContent, Update and Draw; none of
            // these create their own managers.
            this.graphics = graphics;
            this.content = content;

            // With a fixed time step, XNA calls Update at the game's target interval, which
            // defaults to sixty times a second. It runs Update again to catch up if drawing falls
            // behind.
            game.IsFixedTimeStep = true;  //  固定タイムステップ
            // Ties presentation to the display refresh. Together with the fixed step, this stops
            // the frame rate from running unbounded.
            graphics.SynchronizeWithVerticalRetrace = true;  //  画面の垂直同期
            // Device creation requires at least vertex shader 2.0 support, so every loaded effect
            // can assume that level.
            graphics.MinimumVertexShaderProfile = ShaderProfile.VS_2_0; //  頂点シェーダのバージョン
            graphics.MinimumPixelShaderProfile = ShaderProfile.PS_2_0;  //  ピクセルシェーダのバージョン

            //  デバイスの設定
            graphics.PreferredBackBufferWidth = 1280;
            // These are preferred sizes that the graphics manager applies when it creates or
            // resets the device.
            graphics.PreferredBackBufferHeight = 720;
            // Subscribed before the device exists, so PreparingDeviceSettings can set
            // multisampling on the presentation parameters before the device is built from them.
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(PreparingDeviceSettings);

            //  ゲームサービスコンポーネントを設定
            GamerServicesComponent gsc = new GamerServicesComponent(game);

            //  gscをゲームへ接続
            game.Components.Add(gsc);  //  ゲームサービスを有効にする
        }

        //  初期化デバイスイベント
        void PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            //  プレゼンテーションパラメータ
            PresentationParameters pp = e.GraphicsDeviceInformation.PresentationParameters;

            //  グラフィックアダプタ
            GraphicsAdapter ga = e.GraphicsDeviceInformation.Adapter;

            //  ディスプレイフォーマットの取得
            SurfaceFormat df = ga.CurrentDisplayMode.Format;

            //  デバイス能力の設定
            int quality = 0;
            // Four samples are requested only when the adapter supports them with at least one
            // quality level; otherwise the device is created without antialiasing.
            if (ga.CheckDeviceMultiSampleType(DeviceType.Hardware, df, false, MultiSampleType.FourSamples, out quality) && quality > 0)
            {
                //  デバイスの設定
                pp.MultiSampleType = MultiSampleType.FourSamples;
                // CheckDeviceMultiSampleType reports the number of quality levels the adapter
                // supports for four-sample antialiasing, and valid quality indices run from zero to
                // that count minus one. Subtracting one therefore selects the highest supported level.
                pp.MultiSampleQuality = quality - 1;
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.
        /// </summary>
        public void Initialize()
        {
            //  オーディオエンジン
            audioEngine = new AudioEngine(@"Content/res/Audio Engine_xbox360.xgs");

            //  サウンドバンクの作成
            waveBank = new WaveBank(audioEngine, @"Content/res/Wave Bank_xbox360.xwb");
            // The extra arguments select the streaming constructor, which here uses offset 0 and
            // packet size 16. Its waves are therefore read from the file while playing rather than
            // loaded whole.
            audioBank = new WaveBank(audioEngine, @"Content/res/Audio Bank_xbox360.xwb", 0, 16);
            // The sound bank is opened after both wave banks; the single audioEngine.Update that
            // follows lets the engine finish preparing them.
            soundBank = new SoundBank(audioEngine, @"Content/res/Sound Bank_xbox360.xsb");

            //  オーディオ状態の更新
            audioEngine.Update();

            //  タスクの作成
            taskStartup = new TaskStartup();
            // All tasks exist before the TaskManager is built, because taskStartup is passed to
            // it. They also exist before LoadGraphicsContent, which calls SetScript on
            // taskIntroduction and taskCredit.
            taskTitle = new TaskTitle();
            taskShooting = new TaskShooting();
            taskResult = new TaskResult();
            taskIntroduction = new TaskScenarioNovel();
            taskCredit = new TaskScenarioNovel();
            // Created here with the others, although this class takes no further action on it.
            taskNetworkConnect = new TaskNetworkConnect();

            //  タスクマネージャの作成
            taskManager = new TaskManager(graphics, content, soundBank, this, taskStartup, 60);

            //  描画の作成
            drawManager = new DrawManager(graphics);

            //  ランダムクラスの作成・初期化
            random = new Random();
        }

        //  初期化済みマテリアルの作成
        static MaterialSet CreateMaterialSet(Effect effect)
        {
            // Each call makes a new MaterialSet, so the entries of an array filled with repeated
            // calls are separate values that can be changed one by one.
            MaterialSet materialSet = new MaterialSet();
            // Initialize runs before the effect is assigned, so whatever Initialize sets cannot
            // overwrite the effect chosen by the caller.
            materialSet.Initialize();
            materialSet.effect = effect;
            return materialSet;
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        public void LoadGraphicsContent(bool loadAllContent)
        {
            // Everything is loaded only when loadAllContent is true. A false call leaves every
            // field as it was.
            if (loadAllContent)
            {
                //  Loadメソッドでリソース読み込み
                modelSprite3D = content.Load<Model>(@"Content/res/model_sprite3D");
                // ContentManager caches assets by name, so a repeated load through the same
                // manager returns the already loaded instance.
                modelVolumeRendering = content.Load<Model>(@"Content/res/model_volumerendering");
                modelCube = content.Load<Model>(@"Content/res/model_cube");

                //  Loadメソッドでリソース読み込み
                textureEnergyballR = content.Load<Texture2D>(@"Content/res/texture_EnergyballR");
                // Every path is relative and begins with Content/res.
                textureEnergyballG = content.Load<Texture2D>(@"Content/res/texture_EnergyballG");
                textureEnergyballB = content.Load<Texture2D>(@"Content/res/texture_EnergyballB");
                textureEnergyballP = content.Load<Texture2D>(@"Content/res/texture_EnergyballP");
                textureEnergyballY = content.Load<Texture2D>(@"Content/res/texture_EnergyballY");
                textureFlareR = content.Load<Texture2D>(@"Content/res/texture_FlareR");
                textureFlareG = content.Load<Texture2D>(@"Content/res/texture_FlareG");
                textureFlareB = content.Load<Texture2D>(@"Content/res/texture_FlareB");
                textureRadioactiveraysR = content.Load<Texture2D>(@"Content/res/texture_radioactiveraysR");
                textureRadioactiveraysG = content.Load<Texture2D>(@"Content/res/texture_radioactiveraysG");
                textureRadioactiveraysB = content.Load<Texture2D>(@"Content/res/texture_radioactiveraysB");
                textureRadioactiveraysP = content.Load<Texture2D>(@"Content/res/texture_radioactiveraysP");
                textureRadioactiveraysY = content.Load<Texture2D>(@"Content/res/texture_radioactiveraysY");
                textureMagiccircleR = content.Load<Texture2D>(@"Content/res/texture_magiccircleR");
                textureMagiccircleG = content.Load<Texture2D>(@"Content/res/texture_magiccircleG");
                textureMagiccircleB = content.Load<Texture2D>(@"Content/res/texture_magiccircleB");
                textureMagiccircleP = content.Load<Texture2D>(@"Content/res/texture_magiccircleP");
                textureMagiccircleY = content.Load<Texture2D>(@"Content/res/texture_magiccircleY");
                textureMagicspellR = content.Load<Texture2D>(@"Content/res/texture_magicspellR");
                textureMagicspellG = content.Load<Texture2D>(@"Content/res/texture_magicspellG");
                textureMagicspellB = content.Load<Texture2D>(@"Content/res/texture_magicspellB");
                textureMagicspellP = content.Load<Texture2D>(@"Content/res/texture_magicspellP");
                textureMagicspellY = content.Load<Texture2D>(@"Content/res/texture_magicspellY");
                textureVolumeRenderingFlameR = content.Load<Texture2D>(@"Content/res/texture_VolumeRenderingFlameR");
                textureVolumeRenderingFlameG = content.Load<Texture2D>(@"Content/res/texture_VolumeRenderingFlameG");
                textureVolumeRenderingFlameB = content.Load<Texture2D>(@"Content/res/texture_VolumeRenderingFlameB");
                textureVolumeRenderingFlameP = content.Load<Texture2D>(@"Content/res/texture_VolumeRenderingFlameP");
                textureVolumeRenderingFlameY = content.Load<Texture2D>(@"Content/res/texture_VolumeRenderingFlameY");
                textureExplosionMask = content.Load<Texture2D>(@"Content/res/texture_ExplosionMask");
                textureCube = content.Load<Texture2D>(@"Content/res/texture_cube");
                textureCubeNormal = content.Load<Texture2D>(@"Content/res/texture_cube_normal");
                textureUserinterfaceFrame = content.Load<Texture2D>(@"Content/res/texture_userinterface_frame");
                textureUserinterfaceCursor = content.Load<Texture2D>(@"Content/res/texture_userinterface_cursor");
                textureUserinterfaceListScroll = content.Load<Texture2D>(@"Content/res/texture_userinterface_listscroll");
                // Latin font sheet; the two Jp sheets below feed the Japanese font set.
                textureFont = content.Load<Texture2D>(@"Content/res/texture_xnafont");
                textureFontJp0 = content.Load<Texture2D>(@"Content/res/texture_xnafont_jp_0");
                textureFontJp1 = content.Load<Texture2D>(@"Content/res/texture_xnafont_jp_1");
                // Loaded as Texture3D; the asset must have been built as a volume texture, or the
                // typed Load fails.
                textureVolumeRenderingNoise = content.Load<Texture3D>(@"Content/res/texture_VolumeRenderingNoise");

                //  Loadメソッドでリソース読み込み
                effectColor = content.Load<Effect>(@"Content/res/effect_color");
                // Ten effects are loaded here, including the two that the material sets below
                // reference.
                effectExplosion = content.Load<Effect>(@"Content/res/effect_explosion");
                effectLava = content.Load<Effect>(@"Content/res/effect_lava");
                effectLightning = content.Load<Effect>(@"Content/res/effect_lightning");
                effectNormalMap = content.Load<Effect>(@"Content/res/effect_normalMap");
                effectPhong = content.Load<Effect>(@"Content/res/effect_phong");
                effectPhongReflection = content.Load<Effect>(@"Content/res/effect_phongReflection");
                effectSprite2D = content.Load<Effect>(@"Content/res/effect_sprite2D");
                effectSprite3D = content.Load<Effect>(@"Content/res/effect_sprite3D");
                effectTextureMap = content.Load<Effect>(@"Content/res/effect_textureMap");

                //  Loadメソッドでリソース読み込み
                xmlIntroduction = content.Load<List<string>>(@"Content/res/xml_introduction");
                // The scripts are read as List<string> and the font map as Dictionary<string,
                // string>. Their content must have been built as those exact types for the typed
                // Load to succeed.
                xmlCredit = content.Load<List<string>>(@"Content/res/xml_credit");
                xmlScenario0 = content.Load<List<string>>(@"Content/res/xml_scenario_0");
                xmlFontJp = content.Load<Dictionary<string, string>>(@"Content/res/xml_xnafont_jp");

                //  Model読み込み
                modelBackground = content.Load<Model>(@"Content/res/model_background");
                // Stage models. Each one pairs with the material array named after it further
                // down.
                modelGnType01 = content.Load<Model>(@"Content/res/model_gn_type_01");
                modelGnType02 = content.Load<Model>(@"Content/res/model_gn_type_02");
                modelGnType03 = content.Load<Model>(@"Content/res/model_gn_type_03");
                modelGnType04 = content.Load<Model>(@"Content/res/model_gn_type_04");
                modelEnemy00 = content.Load<Model>(@"Content/res/model_enemy_00");
                modelEnemy01 = content.Load<Model>(@"Content/res/model_enemy_01");
                modelEnemy02 = content.Load<Model>(@"Content/res/model_enemy_02");
                modelEnemy03 = content.Load<Model>(@"Content/res/model_enemy_03");
                modelEnemy04 = content.Load<Model>(@"Content/res/model_enemy_04");
                modelEnemy05 = content.Load<Model>(@"Content/res/model_enemy_05");
                modelEnemy06 = content.Load<Model>(@"Content/res/model_enemy_06");
                modelEnemy07 = content.Load<Model>(@"Content/res/model_enemy_07");
                modelEnemy08 = content.Load<Model>(@"Content/res/model_enemy_08");
                modelEnemy09 = content.Load<Model>(@"Content/res/model_enemy_09");
                modelEnemy10 = content.Load<Model>(@"Content/res/model_enemy_10");
                modelEnemy11 = content.Load<Model>(@"Content/res/model_enemy_11");
                modelEnemy12 = content.Load<Model>(@"Content/res/model_enemy_12");

                //  Texture read
                textureScreen = content.Load<Texture2D>(@"Content/res/texture_screen");
                // Full-screen images for the screen, title, pilot and result displays.
                textureTitle = content.Load<Texture2D>(@"Content/res/texture_title");
                texturePilot = content.Load<Texture2D>(@"Content/res/texture_pilot");
                textureResult = content.Load<Texture2D>(@"Content/res/texture_result");
                textureBackground = content.Load<Texture2D>(@"Content/res/texture_background");
                textureBackgroundNormal = content.Load<Texture2D>(@"Content/res/texture_background_normal");
                // Cube texture, loaded through the TextureCube overload.
                textureBackgroundCube = content.Load<TextureCube>(@"Content/res/texture_background_cube");

                //  マテリアル設定
                materialSetBackground = new MaterialSet[1];
                // The single background material is filled field by field in the array slot rather
                // than through CreateMaterialSet, because it needs two textures and the normal-map
                // effect.
                materialSetBackground[0].Initialize();
                materialSetBackground[0].effect = effectNormalMap;
                // tex0 receives the colour texture and tex1 the normal texture; this order is the
                // one the background material is built with.
                materialSetBackground[0].tex0 = textureBackground;
                materialSetBackground[0].tex1 = textureBackgroundNormal;
                // Ten separate Phong materials. The array length is the only thing that differs
                // from one ship or enemy set to the next.
                materialSetGnType01 = new MaterialSet[10]{  //  演習戦艦
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };
                // Fourteen Phong entries, the largest of these arrays.
                materialSetGnType02 = new MaterialSet[14]{  //  バトルフェニックス
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };
                // Eleven Phong entries.
                materialSetGnType03 = new MaterialSet[11]{  //  キャノンタイガー
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };
                // Ten Phong entries, the same as the first ship set.
                materialSetGnType04 = new MaterialSet[10]{  //  リジェネレート
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };
                // Enemy sets use the same pattern as the ship sets; the number after each closing
                // brace repeats that array's length.
                materialSetEnemy00 = new MaterialSet[8]{    //  メビウス
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  8
                // Enemies 01 to 04 each get four Phong materials.
                materialSetEnemy01 = new MaterialSet[4]{    //  レギオン
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  4
                // Four entries, built the same way as the previous set.
                materialSetEnemy02 = new MaterialSet[4]{    //  ガンイージ
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  4
                // Four entries.
                materialSetEnemy03 = new MaterialSet[4]{    //  マゼラガス
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  4
                // Four entries; this is the last of the four-entry enemy sets.
                materialSetEnemy04 = new MaterialSet[4]{    //  ヒューケラ
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  4
                // Enemies 05 and 06 each get six Phong materials.
                materialSetEnemy05 = new MaterialSet[6]{    //  セレンジ
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  6
                // Six entries, matching the set above.
                materialSetEnemy06 = new MaterialSet[6]{    //  ブレンビ
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  6
                // Enemies 07 to 09 each get five Phong materials.
                materialSetEnemy07 = new MaterialSet[5]{    //  フォモール
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  5
                // Five entries.
                materialSetEnemy08 = new MaterialSet[5]{    //  ドライセン
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  5
                // Five entries, the last of the five-entry group.
                materialSetEnemy09 = new MaterialSet[5]{    //  ブロウン
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  5
                // Enemies 10 and 11 each get seven Phong materials.
                materialSetEnemy10 = new MaterialSet[7]{    //  フィシス
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  7
                // Seven entries.
                materialSetEnemy11 = new MaterialSet[7]{    //  エヴィオ
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  7
                // Six entries, closing the enemy sets.
                materialSetEnemy12 = new MaterialSet[6]{    //  ラトム
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong),
                    CreateMaterialSet(effectPhong)
                };  //  6

                //  テクスチャフォント用の配列作成
                textureFontJpSet = new Texture2D[]{textureFontJp0, textureFontJp1 };

                //  辞書の作成
                fontDictionary = new FontDictionary(xmlFontJp);

                //  小説用スクリプトをセット
                taskIntroduction.SetScript(xmlIntroduction);
                // The two novel tasks get their scripts only here, so they have none until
                // LoadGraphicsContent runs with loadAllContent true.
                taskCredit.SetScript(xmlCredit);
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        public void UnloadGraphicsContent(bool unloadAllContent)
        {
            // Only the engine, the two wave banks and the sound bank are released here, and only on
            // a full unload. Content loaded through the ContentManager stays in that manager's care.
            if (unloadAllContent)
            {
                // The engine and the banks opened in Initialize are disposed together. The fields
                // still point to the disposed objects afterwards.
                audioEngine.Dispose();
                waveBank.Dispose();
                audioBank.Dispose();
                soundBank.Dispose();
            }
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        public GameCoreReturnVal Update(GameTime gameTime)
        {
            //  タスクの管理
            TaskManagerReturnVal ret = taskManager.Update(gameTime, graphics, content, soundBank, this);

            //  終了
            if (ret == TaskManagerReturnVal.Exit)
                return GameCoreReturnVal.Exit;

            //  オーディオ状態の更新
            audioEngine.Update();

            //  return
            return GameCoreReturnVal.None;
        }

        /// <summary>
        /// Drawing is handed entirely to the TaskManager with the same four shared arguments Update
        /// passes; no audio update happens here.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            // Uses the taskManager created in Initialize, so Draw must not run before Initialize.
            taskManager.Draw(gameTime, graphics, content, soundBank, this);
        }

        /// <summary>
        /// The signature matches EventHandler, so this method can be subscribed directly to the
        /// game's Exiting event.
        /// </summary>
        public void OnExiting(Object sender, EventArgs args)
        {
            // Exit handling goes to the TaskManager, which needs Initialize to have run.
            taskManager.OnExiting();
        }
    }
}
