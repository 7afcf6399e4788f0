/*
 * Runs a stage script with one command per entry. On the first Update it splits each string of
 * gameCore.xmlScenario0 into a command and an optional parameter; every Update then steps through
 * commands from scenarioCounter. Label, Jump, Timer, TimerJump, Time, AudioPlay, AudioStop and
 * Enemy finish at once, and the loop moves on within the same frame, while WaitFrame and
 * WaitEnemyDestroy end the frame and return Continue. Enemy looks up a named spawner in the table
 * built by the constructor; each spawner takes enemies from a per-type cache in gameObjectSet and
 * adds them to listReserveEnemy. Update returns Finish when the script runs past its last entry or
 * the Time countdown reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace TormeBex
{
    //****************************************************************************
    //****************************************************************************
    public class ScenarioShooting
    {
        //************************************************************************
        //************************************************************************
        private delegate void CommandEnemy( GameCore gameCore );

        //************************************************************************
        //************************************************************************
        ScenarioShootingData[]          scenarioData = null;
        /// <summary>
        /// Index of the command to run next; once it equals scenarioData.Length the script is over
        /// and Update returns Finish.
        /// </summary>
        int                             scenarioCounter = 0;
        /// <summary>
        /// Frames left before a forced jump to the label in timerJump; 0 means no timer is running.
        /// </summary>
        int                             timer = 0;
        /// <summary>
        /// Label used when timer expires; it is set by TimerJump separately from Timer, so it only
        /// has to be set before the timer runs out.
        /// </summary>
        string                          timerJump;
        /// <summary>
        /// Frames left in the stage time limit; 0 means no limit is counting.
        /// </summary>
        int                             time = 0;
        /// <summary>
        /// Frames left in the current WaitFrame, or -1 when none has started; a timer jump resets
        /// it so a wait cut short does not carry over to the jump target.
        /// </summary>
        int                             commandVariable = -1;
        /// <summary>
        /// Maps the parameter of an Enemy command to its spawner delegate.
        /// </summary>
        Hashtable                       commandEnemy;

        //************************************************************************
        //************************************************************************
        public ScenarioShooting()
        {
            // Keys must be distinct, since Hashtable.Add throws on a duplicate; pattern numbers do
            // not follow enemy class numbers, e.g. pattern_s03 spawns GameObjectEnemy_S0002 and
            // pattern_m04 spawns GameObjectEnemy_M0003.
            commandEnemy = new Hashtable();
            commandEnemy.Add( "pattern_s00", new CommandEnemy( CommandEnemy_S0000 ) );
            commandEnemy.Add( "pattern_s01", new CommandEnemy( CommandEnemy_S0001 ) );
            commandEnemy.Add( "pattern_s02", new CommandEnemy( CommandEnemy_S0002 ) );
            commandEnemy.Add( "pattern_s03", new CommandEnemy( CommandEnemy_S0003 ) );
            commandEnemy.Add( "pattern_s04", new CommandEnemy( CommandEnemy_S0004 ) );
            commandEnemy.Add( "pattern_s05", new CommandEnemy( CommandEnemy_S0005 ) );
            commandEnemy.Add( "pattern_s06", new CommandEnemy( CommandEnemy_S0006 ) );
            commandEnemy.Add( "pattern_s07", new CommandEnemy( CommandEnemy_S0007 ) );
            commandEnemy.Add( "pattern_s08", new CommandEnemy( CommandEnemy_S0008 ) );
            commandEnemy.Add( "pattern_s09", new CommandEnemy( CommandEnemy_S0009 ) );
            commandEnemy.Add( "pattern_s10", new CommandEnemy( CommandEnemy_S0010 ) );
            commandEnemy.Add( "pattern_s11", new CommandEnemy( CommandEnemy_S0011 ) );
            commandEnemy.Add( "pattern_s12", new CommandEnemy( CommandEnemy_S0012 ) );
            commandEnemy.Add( "pattern_s13", new CommandEnemy( CommandEnemy_S0013 ) );
            commandEnemy.Add( "pattern_s14", new CommandEnemy( CommandEnemy_S0014 ) );
            commandEnemy.Add( "pattern_s15", new CommandEnemy( CommandEnemy_S0015 ) );
            commandEnemy.Add( "pattern_m00", new CommandEnemy( CommandEnemy_M0000 ) );
            commandEnemy.Add( "pattern_m01", new CommandEnemy( CommandEnemy_M0001 ) );
            commandEnemy.Add( "pattern_m02", new CommandEnemy( CommandEnemy_M0002 ) );
            commandEnemy.Add( "pattern_m03", new CommandEnemy( CommandEnemy_M0003 ) );
            commandEnemy.Add( "pattern_m04", new CommandEnemy( CommandEnemy_M0004 ) );
            commandEnemy.Add( "pattern_l00", new CommandEnemy( CommandEnemy_L0000 ) );
            commandEnemy.Add( "pattern_l01", new CommandEnemy( CommandEnemy_L0001 ) );
        }

        //************************************************************************
        public ScenarioShootingReturnVal Update( GameCore gameCore )
        {
            // The timer is checked before the command loop, so a jump made here takes effect in
            // this same frame, and ends a WaitFrame still counting. If the label is not found, the
            // pointer becomes -1 and indexing the scenario throws.
            if( timer > 0 ) {
                timer--;
                if( timer == 0 ) {
                    // scenarioData is always built by now, since only a Timer command run in the
                    // loop below can make timer nonzero.
                    scenarioCounter = GetScenarioPointer( timerJump );
                    commandVariable = -1;
                }
            }
            // The stage manager is told the remaining time every frame, including the frame it
            // reaches 0.
            if( time > 0 ) {
                time--;
                gameCore.gameObjectSet.stageManager.OnEvent( gameCore, StageEvent.Time, time );
                // Checked after the decrement, so it fires only if Time was set above 900; e.g.
                // 3600 reaches 900 after 2700 frames.
                if( time == 900 ) {
                    gameCore.audioManager.RequestPlay( "se_timewarning" );
                }
                if( time == 0 ) {
                    // Finish is returned before any command runs this frame.
                    return ScenarioShootingReturnVal.Finish;
                }
            }

            if( scenarioData == null ) {
                // Built only once, on the first Update; elements are written in place without new,
                // which relies on ScenarioShootingData being a value type.
                scenarioData = new ScenarioShootingData[ gameCore.xmlScenario0.Count ];
                for( int a = 0; a < scenarioData.Length; a++ ) {
                    // Entries are split on commas: "WaitFrame,60" gives command WaitFrame and
                    // param 60, "Label" gives a null param, and an entry with two or more commas
                    // also gets a null param.
                    string[] wk = gameCore.xmlScenario0[ a ].Split( ',' );
                    scenarioData[ a ].command = wk[ 0 ];
                    if( wk.Length == 2 ) {
                        scenarioData[ a ].param = wk[ 1 ];
                    } else {
                        scenarioData[ a ].param = null;
                    }
                }
            }

            // f turns true only when a blocking command ends the frame; every other command moves
            // scenarioCounter and the loop runs the next one at once, so each entry must be one of
            // the names below or the loop would not end.
            bool f = false;
            List< GameObjectBase > listEnemy = gameCore.gameObjectSet.listEnemy;
            List< GameObjectBase > listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            while( f == false ) {
                // Checked on every pass, so instant commands that run off the end of the script
                // end it within the same frame.
                if( scenarioCounter == scenarioData.Length ) {
                    return ScenarioShootingReturnVal.Finish;
                }
                if( scenarioData[ scenarioCounter ].command == "WaitFrame" ) {
                    // On the first visit the count is only loaded and f stays false, so the same
                    // entry runs again and counts down once in this frame: WaitFrame,3 returns
                    // Continue on three Updates and the next command runs on the fourth; the count
                    // must be at least 1.
                    if( commandVariable == -1 ) {
                        commandVariable = int.Parse( scenarioData[ scenarioCounter ].param );
                    } else {
                        commandVariable--;
                        if( commandVariable == 0 ) {
                            commandVariable = -1;
                            scenarioCounter++;
                        }
                        f = true;
                    }
                } else if( scenarioData[ scenarioCounter ].command == "WaitEnemyDestroy" ) {
                    // Holds until both the active and the reserve lists are empty, so enemies just
                    // added by an Enemy command keep it waiting.
                    if( listEnemy.Count == 0 && listReserveEnemy.Count == 0 ) {
                        scenarioCounter++;
                    } else {
                        f = true;
                    }
                } else if( scenarioData[ scenarioCounter ].command == "Label" ) {
                    // A Label does nothing; Jump and timer jumps land on it, and this branch steps
                    // past it.
                    scenarioCounter++;
                } else if( scenarioData[ scenarioCounter ].command == "Jump" ) {
                    // Jump lands on the Label entry itself and does not end the frame; a missing
                    // label gives -1, and the next index throws.
                    scenarioCounter = GetScenarioPointer( scenarioData[ scenarioCounter ].param );
                } else if( scenarioData[ scenarioCounter ].command == "Timer" ) {
                    // Timer and TimerJump only store values; the jump happens in the timer check
                    // at the top of a later Update.
                    timer = int.Parse( scenarioData[ scenarioCounter ].param );
                    scenarioCounter++;
                } else if( scenarioData[ scenarioCounter ].command == "TimerJump" ) {
                    timerJump = scenarioData[ scenarioCounter ].param;
                    scenarioCounter++;
                } else if( scenarioData[ scenarioCounter ].command == "Time" ) {
                    time = int.Parse( scenarioData[ scenarioCounter ].param );
                    // Guide.IsTrialMode from XNA GamerServices cuts the limit to a quarter, e.g.
                    // 3600 frames become 900.
                    if( Guide.IsTrialMode ) {
                        time /= 4;
                    }
                    scenarioCounter++;
                } else if( scenarioData[ scenarioCounter ].command == "AudioPlay" ) {
                    // Audio requests go through gameCore.taskShooting's audio manager, with the
                    // param naming what to play or stop.
                    gameCore.taskShooting.audioManager.RequestPlay( scenarioData[ scenarioCounter ].param );
                    scenarioCounter++;
                } else if( scenarioData[ scenarioCounter ].command == "AudioStop" ) {
                    gameCore.taskShooting.audioManager.RequestStop( scenarioData[ scenarioCounter ].param );
                    scenarioCounter++;
                } else if( scenarioData[ scenarioCounter ].command == "Enemy" ) {
                    ( ( CommandEnemy )commandEnemy[ scenarioData[ scenarioCounter ].param ] ).Invoke( gameCore );
                    // The spawner above has already run; a param with no entry in commandEnemy
                    // yields null from the Hashtable, and invoking that throws before the counter
                    // advances.
                    scenarioCounter++;
                }
            }

            // Reached only after WaitFrame or WaitEnemyDestroy set f.
            return ScenarioShootingReturnVal.Continue;
        }

        //************************************************************************
        private int GetScenarioPointer( string label )
        {
            // Searches from the start, so the first matching Label wins over duplicates; string ==
            // compares by value, and a null label matches a Label entry written with no parameter.
            for( int a = 0; a < scenarioData.Length; a++ ) {
                if( scenarioData[ a ].command == "Label" && scenarioData[ a ].param == label ) {
                    return a;
                }
            }

            // -1 when no Label carries that name.
            return -1;
        }

        //************************************************************************
        private void CommandEnemy_S0000( GameCore gameCore )
        {
            // Takes up to 8 GameObjectEnemy_S0000 from its cache with second arguments 0, 15, ...,
            // 105; a null from Get is skipped, so fewer may spawn, and the ones added to
            // listReserveEnemy keep WaitEnemyDestroy waiting.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0000 gameObject;
            for( int a = 0; a < 8; a++ ) {
                gameObject = ( GameObjectEnemy_S0000 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0000.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0001( GameCore gameCore )
        {
            // Up to 8 GameObjectEnemy_S0001 with second arguments 0 to 105 in steps of 15 and
            // third argument 0.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0001 gameObject;
            for( int a = 0; a < 8; a++ ) {
                gameObject = ( GameObjectEnemy_S0001 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0001.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15, 0 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0002( GameCore gameCore )
        {
            // Same as CommandEnemy_S0001 but passes 1 as the third argument.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0001 gameObject;
            for( int a = 0; a < 8; a++ ) {
                gameObject = ( GameObjectEnemy_S0001 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0001.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15, 1 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0003( GameCore gameCore )
        {
            // Up to 16 GameObjectEnemy_S0002 with second arguments 0 to 150 in steps of 10.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0002 gameObject;
            for( int a = 0; a < 16; a++ ) {
                gameObject = ( GameObjectEnemy_S0002 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0002.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 10 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0004( GameCore gameCore )
        {
            // Each of 16 passes takes two GameObjectEnemy_S0003, with third arguments 0 and 1 and
            // the same second argument 0, 20, ..., 300; that is up to 32 objects, and either of a
            // pair may be missing if Get returns null.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0003 gameObject;
            for( int a = 0; a < 16; a++ ) {
                gameObject = ( GameObjectEnemy_S0003 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0003.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 20, 0 );
                    listReserveEnemy.Add( gameObject );
                }
                gameObject = ( GameObjectEnemy_S0003 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0003.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 20, 1 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0005( GameCore gameCore )
        {
            // Up to 12 GameObjectEnemy_S0004, second argument 0 to 165 in steps of 15, third
            // argument 0; S0006, S0007 and S0008 differ only in passing 1, 2 and 3.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0004 gameObject;
            for( int a = 0; a < 12; a++ ) {
                gameObject = ( GameObjectEnemy_S0004 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0004.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15, 0    );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0006( GameCore gameCore )
        {
            // As CommandEnemy_S0005, with third argument 1.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0004 gameObject;
            for( int a = 0; a < 12; a++ ) {
                gameObject = ( GameObjectEnemy_S0004 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0004.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15, 1 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0007( GameCore gameCore )
        {
            // As CommandEnemy_S0005, with third argument 2.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0004 gameObject;
            for( int a = 0; a < 12; a++ ) {
                gameObject = ( GameObjectEnemy_S0004 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0004.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15, 2 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0008( GameCore gameCore )
        {
            // As CommandEnemy_S0005, with third argument 3.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0004 gameObject;
            for( int a = 0; a < 12; a++ ) {
                gameObject = ( GameObjectEnemy_S0004 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0004.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15, 3 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0009( GameCore gameCore )
        {
            // Up to 16 GameObjectEnemy_S0005 with second arguments 0 to 150 in steps of 10.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0005 gameObject;
            for( int a = 0; a < 16; a++ ) {
                gameObject = ( GameObjectEnemy_S0005 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0005.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 10 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0010( GameCore gameCore )
        {
            // Up to 8 GameObjectEnemy_S0006, second argument 0 to 210 in steps of 30, third
            // argument 0; S0011 to S0013 pass 1 to 3 instead.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0006 gameObject;
            for( int a = 0; a < 8; a++ ) {
                gameObject = ( GameObjectEnemy_S0006 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0006.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 30, 0 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0011( GameCore gameCore )
        {
            // As CommandEnemy_S0010, with third argument 1.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0006 gameObject;
            for( int a = 0; a < 8; a++ ) {
                gameObject = ( GameObjectEnemy_S0006 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0006.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 30, 1 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0012( GameCore gameCore )
        {
            // As CommandEnemy_S0010, with third argument 2.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0006 gameObject;
            for( int a = 0; a < 8; a++ ) {
                gameObject = ( GameObjectEnemy_S0006 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0006.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 30, 2 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0013( GameCore gameCore )
        {
            // As CommandEnemy_S0010, with third argument 3.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0006 gameObject;
            for( int a = 0; a < 8; a++ ) {
                gameObject = ( GameObjectEnemy_S0006 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0006.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 30, 3 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0014( GameCore gameCore )
        {
            // Up to 7 GameObjectEnemy_S0007, all with second argument 0 and third argument equal
            // to the index 0 to 6.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0007 gameObject;
            for( int a = 0; a < 7; a++ ) {
                gameObject = ( GameObjectEnemy_S0007 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0007.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, 0, a );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_S0015( GameCore gameCore )
        {
            // Like CommandEnemy_S0014, but the second argument also steps by 15, from 0 to 90,
            // alongside the index 0 to 6.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_S0007 gameObject;
            for( int a = 0; a < 7; a++ ) {
                gameObject = ( GameObjectEnemy_S0007 )gameCore.gameObjectSet.gameObjectCacheEnemy_S0007.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 15, a );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_M0000( GameCore gameCore )
        {
            // Up to 4 GameObjectEnemy_M0000 with second arguments 0, 120, 240 and 360.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_M0000 gameObject;
            for( int a = 0; a < 4; a++ ) {
                gameObject = ( GameObjectEnemy_M0000 )gameCore.gameObjectSet.gameObjectCacheEnemy_M0000.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, a * 120 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_M0001( GameCore gameCore )
        {
            // Two GameObjectEnemy_M0001, both with second argument 0 and third arguments 0 and 1.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_M0001 gameObject;
            for( int a = 0; a < 2; a++ ) {
                gameObject = ( GameObjectEnemy_M0001 )gameCore.gameObjectSet.gameObjectCacheEnemy_M0001.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, 0, a );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_M0002( GameCore gameCore )
        {
            // A single GameObjectEnemy_M0002 with arguments 0, 0; the bare braces only group the
            // steps and do not loop, and pattern_m03 passes 1 as the third argument instead.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_M0002 gameObject;
             {
                gameObject = ( GameObjectEnemy_M0002 )gameCore.gameObjectSet.gameObjectCacheEnemy_M0002.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, 0, 0 );
                    listReserveEnemy.Add( gameObject );
                }
            }
       }

        //************************************************************************
        private void CommandEnemy_M0003( GameCore gameCore )
        {
            // One GameObjectEnemy_M0002 with third argument 1.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_M0002 gameObject;
             {
                gameObject = ( GameObjectEnemy_M0002 )gameCore.gameObjectSet.gameObjectCacheEnemy_M0002.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, 0, 1 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_M0004( GameCore gameCore )
        {
            // Two GameObjectEnemy_M0003 with third arguments 0 and 1.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_M0003 gameObject;
            for( int a = 0; a < 2; a++ ) {
                gameObject = ( GameObjectEnemy_M0003 )gameCore.gameObjectSet.gameObjectCacheEnemy_M0003.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, 0, a );
                    listReserveEnemy.Add( gameObject );
                }
            }
       }

        //************************************************************************
        private void CommandEnemy_L0000( GameCore gameCore )
        {
            // One GameObjectEnemy_L0000 with argument 0, skipped if its cache returns null.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_L0000 gameObject;
             {
                gameObject = ( GameObjectEnemy_L0000 )gameCore.gameObjectSet.gameObjectCacheEnemy_L0000.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, 0 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }

        //************************************************************************
        private void CommandEnemy_L0001( GameCore gameCore )
        {
            // One GameObjectEnemy_L0001 with argument 0, skipped if its cache returns null.
            List<GameObjectBase> listEnemy = gameCore.gameObjectSet.listEnemy;
            List<GameObjectBase> listReserveEnemy = gameCore.gameObjectSet.listReserveEnemy;
            GameObjectEnemy_L0001 gameObject;
             {
                gameObject = ( GameObjectEnemy_L0001 )gameCore.gameObjectSet.gameObjectCacheEnemy_L0001.Get();
                if( gameObject != null ) {
                    gameObject.Initialize( gameCore, 0 );
                    listReserveEnemy.Add( gameObject );
                }
            }
        }
    }
}
