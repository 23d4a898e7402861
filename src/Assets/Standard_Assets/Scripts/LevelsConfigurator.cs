/*
 * Holds the track-generation settings for the current level in public static fields, so all
 * instances and callers share one set. SetLevel first zeroes them all through Reset. Then, only
 * when StageHandler.stageMode equals NORMAL_MODE, it fills in the hard-coded row for levels 1 to
 * 27; any other mode or level number leaves every value at zero. Each row sets only one pair of
 * obstacle kinds, so running Reset before the fill is what stops an earlier level's obstacles from
 * leaking into the next. Init and Clear only switch the enabled flag.
 */
using UnityEngine;

[System.Serializable]
public class LevelsConfigurator : MonoBehaviour
{
	/// <summary>
	/// Equals the highest level SetLevel handles; a level above 27 matches no branch and keeps the
	/// zeros from Reset.
	/// </summary>
	[System.NonSerialized] public static int MAX_LEVEL_COUNT = 27;
	
	/// <summary>
	/// Is 2000 for levels 1 to 4, rises by 100 per level to 4000 at level 24, then by 400 per level
	/// to 5200 at level 27; it is 0 after Reset or for an unhandled level.
	/// </summary>
	[System.NonSerialized] public static int TRACK_LENGTH;
	
	/// <summary>
	/// Big faces stay at 0 until level 7 and ramps until level 3; every value in the table lies
	/// between 0 and 100.
	/// </summary>
	[System.NonSerialized] public static int BIGFACE_PROB;
	[System.NonSerialized] public static int RAMP_PROB;
	
	/// <summary>
	/// Only one pair is non-zero per level: palm and rock01 for levels 1 to 9, pine and rock02 for
	/// 10 to 18, and pillar01 and pillar02 for 19 to 27; the other four keep the 0 from Reset.
	/// </summary>
	[System.NonSerialized] public static int OBSTACLE_PALM_PROB;
	[System.NonSerialized] public static int OBSTACLE_PINE_PROB;
	[System.NonSerialized] public static int OBSTACLE_ROCK01_PROB;
	[System.NonSerialized] public static int OBSTACLE_ROCK02_PROB;
	[System.NonSerialized] public static int OBSTACLE_PILLAR01_PROB;
	[System.NonSerialized] public static int OBSTACLE_PILLAR02_PROB;
	
	/// <summary>
	/// A distance is 0 whenever the matching probability is 0 in the same row; BIGFACES_GEN_DIST
	/// shrinks from 100 at level 7 to 35, and OBSTACLES_GEN_DIST shrinks from 60 at level 1 to 35.
	/// </summary>
	[System.NonSerialized] public static float BIGFACES_GEN_DIST;
	[System.NonSerialized] public static float RAMPS_GEN_DIST;
	[System.NonSerialized] public static float OBSTACLES_GEN_DIST;
	
	/// <summary>
	/// Table ranges: BIGFACE_COUNT 0 to 3 (3 only at level 27), RAMP_COUNT 0 to 2, OBSTACLE_COUNT 1
	/// to 3.
	/// </summary>
	[System.NonSerialized] public static int BIGFACE_COUNT;
	[System.NonSerialized] public static int RAMP_COUNT;
	[System.NonSerialized] public static int OBSTACLE_COUNT;
	
	/// <summary>
	/// BONUS_STAR_PROB is 50 and BONUS_BOX_PROB is 100 at every handled level; BONUS_BOX_COUNT is 3
	/// up to level 22, 2 for levels 23 to 25, and 1 for levels 26 and 27.
	/// </summary>
	[System.NonSerialized] public static int BONUS_STAR_PROB;
	[System.NonSerialized] public static int BONUS_BOX_PROB;
	[System.NonSerialized] public static int BONUS_BOX_COUNT;
	
	/// <summary>
	/// Only enables the component; the static settings stay untouched until SetLevel runs.
	/// </summary>
	public void Init() {
		this.enabled = true;
	}
	
	/// <summary>
	/// Levels are matched from 1 to 27; 0, negative values or anything above MAX_LEVEL_COUNT fall
	/// through every branch and leave all settings at zero, including a TRACK_LENGTH of 0.
	/// </summary>
	public void SetLevel(int currentLevel) {
		// Must run first, because each branch writes only two of the six obstacle probabilities.
		// Without it, SetLevel(9) followed by SetLevel(10) would leave palm and rock01 at 50 next
		// to pine and rock02.
		Reset();
		
    	// In any other mode, nothing below runs, so every setting keeps the zero that Reset just
    	// wrote.
    	if (StageHandler.stageMode == StageHandler.NORMAL_MODE) {
			if (currentLevel == 1) {
				// The gentlest row: no big faces or ramps, OBSTACLE_COUNT 1 at OBSTACLES_GEN_DIST
				// 60, and three bonus boxes.
				TRACK_LENGTH = 2000;
				
				BIGFACE_PROB = 0;
			
				RAMP_PROB = 0;
				
				OBSTACLE_PALM_PROB = 20;
				OBSTACLE_ROCK01_PROB = 30;
				
				BIGFACES_GEN_DIST = 0;
				RAMPS_GEN_DIST = 0;
				OBSTACLES_GEN_DIST = 60;
				
				BIGFACE_COUNT = 0;
				RAMP_COUNT = 0;
				OBSTACLE_COUNT = 1;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 2) {
				// Same as level 1, except that OBSTACLES_GEN_DIST drops from 60 to 55.
				TRACK_LENGTH = 2000;
				
				BIGFACE_PROB = 0;
			
				RAMP_PROB = 0;
				
				OBSTACLE_PALM_PROB = 20;
				OBSTACLE_ROCK01_PROB = 30;
				
				BIGFACES_GEN_DIST = 0;
				RAMPS_GEN_DIST = 0;
				OBSTACLES_GEN_DIST = 55;
				
				BIGFACE_COUNT = 0;
				RAMP_COUNT = 0;
				OBSTACLE_COUNT = 1;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 3) {
				// First level with ramps: RAMP_PROB 50 and RAMP_COUNT 2 at RAMPS_GEN_DIST 60.
				TRACK_LENGTH = 2000;
				
				BIGFACE_PROB = 0;
			
				RAMP_PROB = 50;
				
				OBSTACLE_PALM_PROB = 20;
				OBSTACLE_ROCK01_PROB = 30;
				
				BIGFACES_GEN_DIST = 0;
				RAMPS_GEN_DIST = 60;
				OBSTACLES_GEN_DIST = 50;
				
				BIGFACE_COUNT = 0;
				RAMP_COUNT = 2;
				OBSTACLE_COUNT = 1;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 4) {
				// Compared with level 3, ramp spacing tightens to 50 and OBSTACLE_COUNT rises to
				// 2.
				TRACK_LENGTH = 2000;
				
				BIGFACE_PROB = 0;
			
				RAMP_PROB = 50;
				
				OBSTACLE_PALM_PROB = 20;
				OBSTACLE_ROCK01_PROB = 30;
				
				BIGFACES_GEN_DIST = 0;
				RAMPS_GEN_DIST = 50;
				OBSTACLES_GEN_DIST = 50;
				
				BIGFACE_COUNT = 0;
				RAMP_COUNT = 2;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 5) {
				// From here on, TRACK_LENGTH grows by 100 per level; palm rises to 30 while
				// RAMP_PROB falls to 40.
				TRACK_LENGTH = 2100;
				
				BIGFACE_PROB = 0;
			
				RAMP_PROB = 40;
				
				OBSTACLE_PALM_PROB = 30;
				OBSTACLE_ROCK01_PROB = 30;
				
				BIGFACES_GEN_DIST = 0;
				RAMPS_GEN_DIST = 50;
				OBSTACLES_GEN_DIST = 50;
				
				BIGFACE_COUNT = 0;
				RAMP_COUNT = 2;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 6) {
				// RAMP_COUNT drops to 1 with spacing widened to 60, and palm rises to 40.
				TRACK_LENGTH = 2200;
				
				BIGFACE_PROB = 0;
			
				RAMP_PROB = 30;
				
				OBSTACLE_PALM_PROB = 40;
				OBSTACLE_ROCK01_PROB = 30;
				
				BIGFACES_GEN_DIST = 0;
				RAMPS_GEN_DIST = 60;
				OBSTACLES_GEN_DIST = 50;
				
				BIGFACE_COUNT = 0;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 7) {
				// First level with big faces: BIGFACE_PROB 30 and BIGFACE_COUNT 1 at
				// BIGFACES_GEN_DIST 100.
				TRACK_LENGTH = 2300;
				
				BIGFACE_PROB = 30;
			
				RAMP_PROB = 30;
				
				OBSTACLE_PALM_PROB = 40;
				OBSTACLE_ROCK01_PROB = 40;
				
				BIGFACES_GEN_DIST = 100;
				RAMPS_GEN_DIST = 70;
				OBSTACLES_GEN_DIST = 50;
				
				BIGFACE_COUNT = 1;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
			
			} else if (currentLevel == 8) {
				// BIGFACE_COUNT rises to 2 at distance 90, rock01 goes to 50, and obstacle spacing
				// tightens to 45.
				TRACK_LENGTH = 2400;
				
				BIGFACE_PROB = 40;
			
				RAMP_PROB = 30;
				
				OBSTACLE_PALM_PROB = 40;
				OBSTACLE_ROCK01_PROB = 50;
				
				BIGFACES_GEN_DIST = 90;
				RAMPS_GEN_DIST = 70;
				OBSTACLES_GEN_DIST = 45;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 9) {
				// Last palm and rock01 level, with both at 50.
				TRACK_LENGTH = 2500;
				
				BIGFACE_PROB = 50;
			
				RAMP_PROB = 30;
				
				OBSTACLE_PALM_PROB = 50;
				OBSTACLE_ROCK01_PROB = 50;
				
				BIGFACES_GEN_DIST = 80;
				RAMPS_GEN_DIST = 70;
				OBSTACLES_GEN_DIST = 45;
				
				BIGFACE_COUNT = 1;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 10) {
				// The obstacle set switches to pine and rock02; palm and rock01 read 0 here only
				// because Reset ran above.
				TRACK_LENGTH = 2600;
				
				BIGFACE_PROB = 40;
			
				RAMP_PROB = 30;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 70;
				RAMPS_GEN_DIST = 70;
				OBSTACLES_GEN_DIST = 45;
				
				BIGFACE_COUNT = 1;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 11) {
				TRACK_LENGTH = 2700;
				
				BIGFACE_PROB = 50;
			
				RAMP_PROB = 20;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 70;
				RAMPS_GEN_DIST = 70;
				OBSTACLES_GEN_DIST = 45;
				
				BIGFACE_COUNT = 1;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 12) {
				// RAMP_PROB jumps to 70 with spacing 40, and OBSTACLE_COUNT reaches 3 at spacing
				// 40.
				TRACK_LENGTH = 2800;
				
				BIGFACE_PROB = 50;
			
				RAMP_PROB = 70;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 70;
				RAMPS_GEN_DIST = 40;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 1;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 3;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 13) {
				// BIGFACE_PROB reaches 70, and both BIGFACE_COUNT and RAMP_COUNT are 2 in this row
				// only.
				TRACK_LENGTH = 2900;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 70;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 70;
				RAMPS_GEN_DIST = 40;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 2;
				OBSTACLE_COUNT = 3;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 14) {
				TRACK_LENGTH = 3000;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 50;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 60;
				RAMPS_GEN_DIST = 70;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 1;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 3;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 15) {
				TRACK_LENGTH = 3100;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 50;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 60;
				RAMPS_GEN_DIST = 75;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 1;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 3;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 16) {
				TRACK_LENGTH = 3200;
				
				BIGFACE_PROB = 60;
			
				RAMP_PROB = 40;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 55;
				RAMPS_GEN_DIST = 75;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 17) {
				TRACK_LENGTH = 3300;
				
				BIGFACE_PROB = 60;
			
				RAMP_PROB = 40;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 55;
				RAMPS_GEN_DIST = 80;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 18) {
				TRACK_LENGTH = 3400;
				
				BIGFACE_PROB = 60;
			
				RAMP_PROB = 40;
				
				OBSTACLE_PINE_PROB = 50;
				OBSTACLE_ROCK02_PROB = 50;
				
				BIGFACES_GEN_DIST = 55;
				RAMPS_GEN_DIST = 80;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 19) {
				// The obstacle set switches to pillar01 and pillar02 and stays there through level
				// 27.
				TRACK_LENGTH = 3500;
				
				BIGFACE_PROB = 60;
			
				RAMP_PROB = 40;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 55;
				RAMPS_GEN_DIST = 80;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 20) {
				TRACK_LENGTH = 3600;
				
				BIGFACE_PROB = 65;
			
				RAMP_PROB = 35;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 55;
				RAMPS_GEN_DIST = 80;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 21) {
				TRACK_LENGTH = 3700;
				
				BIGFACE_PROB = 65;
			
				RAMP_PROB = 30;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 55;
				RAMPS_GEN_DIST = 80;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 22) {
				TRACK_LENGTH = 3800;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 30;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 50;
				RAMPS_GEN_DIST = 85;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 3;
		
			} else if (currentLevel == 23) {
				// BONUS_BOX_COUNT drops from 3 to 2.
				TRACK_LENGTH = 3900;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 25;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 45;
				RAMPS_GEN_DIST = 90;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 2;
		
			} else if (currentLevel == 24) {
				TRACK_LENGTH = 4000;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 20;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 40;
				RAMPS_GEN_DIST = 90;
				OBSTACLES_GEN_DIST = 40;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 2;
		
			} else if (currentLevel == 25) {
				// TRACK_LENGTH now grows by 400 per level instead of 100; big-face and obstacle
				// spacing both reach 35.
				TRACK_LENGTH = 4400;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 20;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 35;
				RAMPS_GEN_DIST = 90;
				OBSTACLES_GEN_DIST = 35;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 2;
		
			} else if (currentLevel == 26) {
				// BONUS_BOX_COUNT drops to 1.
				TRACK_LENGTH = 4800;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 20;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 35;
				RAMPS_GEN_DIST = 90;
				OBSTACLES_GEN_DIST = 35;
				
				BIGFACE_COUNT = 2;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 1;
		
			} else if (currentLevel == 27) {
				// Last handled level, equal to MAX_LEVEL_COUNT, and the only row with
				// BIGFACE_COUNT 3.
				TRACK_LENGTH = 5200;
				
				BIGFACE_PROB = 70;
			
				RAMP_PROB = 20;
				
				OBSTACLE_PILLAR01_PROB = 50;
				OBSTACLE_PILLAR02_PROB = 50;
				
				BIGFACES_GEN_DIST = 35;
				RAMPS_GEN_DIST = 90;
				OBSTACLES_GEN_DIST = 35;
				
				BIGFACE_COUNT = 3;
				RAMP_COUNT = 1;
				OBSTACLE_COUNT = 2;
					
				//-- BONUS --//
			
				BONUS_STAR_PROB = 50;
				
				BONUS_BOX_PROB = 100;
				BONUS_BOX_COUNT = 1;
			}
		}
	}
	
	/// <summary>
	/// Only disables the component; the static settings keep their values until Reset or SetLevel
	/// overwrites them.
	/// </summary>
	public void Clear() {
		this.enabled = false;
	}
	
	/// <summary>
	/// Zeroes every setting except MAX_LEVEL_COUNT. This is also the final state after SetLevel
	/// with a level outside 1 to 27 or in a mode other than normal.
	/// </summary>
	public void Reset() {
		//-- PATH --//
		
		TRACK_LENGTH = 0;
		
		//-- ELEMENT --//
		
		BIGFACE_PROB = 0;
		
		RAMP_PROB = 0;
		
		OBSTACLE_PALM_PROB = 0;
		OBSTACLE_PINE_PROB = 0;
		OBSTACLE_ROCK01_PROB = 0;
		OBSTACLE_ROCK02_PROB = 0;
		OBSTACLE_PILLAR01_PROB = 0;
		OBSTACLE_PILLAR02_PROB = 0;
		
		BIGFACES_GEN_DIST = 0;
		RAMPS_GEN_DIST = 0;
		OBSTACLES_GEN_DIST = 0;
		
		BIGFACE_COUNT = 0;
		RAMP_COUNT = 0;
		OBSTACLE_COUNT = 0;
		
		//-- BONUS --//
		
		BONUS_STAR_PROB = 0;
		
		BONUS_BOX_PROB = 0;
		BONUS_BOX_COUNT = 0;
	}
}
