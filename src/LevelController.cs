/*
 * Builds the game's level table once at startup and then answers queries about it by level and
 * platform index. Start creates each level as a string-keyed dictionary holding a name, an ordered
 * list of platform dictionaries (type, height, spacing) and a precomputed totalDistance, and
 * appends the levels to the public list in code order. Each distance is measured from the
 * BoxCollider2D widths of preloaded platform objects found under preGOs, which are picked through
 * the GameController's platform arrays, so gc and those objects must be reachable while Start
 * runs. Once every level is built, the preload object is deactivated. The public getters read
 * values back by unboxing them to the exact types stored here.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour
{

    /// <summary>
    /// Found in Start and used only by GetLevDistance, which reads its platforms and
    /// specialPlatforms arrays to turn a platform type number into a GameObject whose name locates
    /// the measuring collider.
    /// </summary>
    private GameController gc;

    /// <summary>
    /// Parent under which GetLevDistance looks up, by path, a child named after each platform
    /// object, with a "size" child carrying the BoxCollider2D that gives the width.
    /// </summary>
    public GameObject preGOs;
    /// <summary>
    /// Each entry has the keys "name" (string), "platforms" (a list of platform dictionaries) and
    /// "totalDistance" (boxed float). The list stays empty until Start runs, so any getter called
    /// before then throws on the index. A level's index is its position in this list, which follows
    /// the order of the blocks in Start and not the number written at the front of its name.
    /// </summary>
    public List<Dictionary<string, object>> levels = new List<Dictionary<string, object>>();


	// Use this for initialization
	void Start () {
		// Must be set before the first GetLevDistance call below, because every distance reads
		// gc.platforms. Unity does not guarantee that this Start runs before the Start of other
		// scripts unless an execution order is set, so components reading the level list at
		// startup may find it still empty.
		gc = FindObjectOfType<GameController>();

        // Every block follows the same order: create the level, append platforms in play order,
        // then store totalDistance. The distance needs the finished platform list, and
        // GetLevDistance throws if the level has no "platforms" key, so at least one platform must
        // be added before that call.
        Dictionary<string, object> lev = NewLevel("1 Simple");
        // The arguments are type, height and spacing. Integer literals are converted to the float
        // parameters before boxing, which is what lets GetPlatformHeight and GetPlatformSpacing
        // later unbox them as float.
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 3, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(7, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        // Dictionary.Add throws on a duplicate key, so this call works only once per level; each
        // block starts a fresh dictionary through NewLevel, so the key is new every time.
        lev.Add("totalDistance", GetLevDistance(lev));
        // The list keeps a reference to lev, and the next block assigns a new dictionary to the
        // local variable rather than changing this one, so levels already stored are left alone.
        levels.Add(lev);

        lev = NewLevel("2 Learn");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        // When spacing is left out it takes its default of 20, so this platform gets height 5 and
        // spacing 20.
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("3 Jump");
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("4 Higher");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("5 Longer");
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("6 Mischief");
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("7 Trouble");
        // With only two arguments, spacing defaults to 20; the result matches NewPlatform(1, 0,
        // 20).
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        // The 5.0f literal is the same value as the 5 used in other calls; height is a float
        // parameter either way.
        lev = AddPlatformToLevel(lev, NewPlatform(9, 5.0f, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        lev = NewLevel("8 Master");
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        lev = NewLevel("9 Chief");
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        lev = NewLevel("10 Tricky");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("11 Fire");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        lev = NewLevel("12 Rush");
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        lev = NewLevel("13 Block");
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        lev = NewLevel("14 Soaring");
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
    
        lev = NewLevel("15 Lengthy");
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("16 Marathon");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("17 Warzone");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        // A negative type selects gc.specialPlatforms instead of gc.platforms: -1 maps to index 0
        // and -2 to index 1, through the -type - 1 mapping in GetLevDistance.
        lev = AddPlatformToLevel(lev, NewPlatform(-1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("18 Battle");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(-1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("19 Combat");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(-1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(-1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        // The number at the front of the name is only text. This level is stored at the next list
        // index after the previous block, whatever number the name shows.
        lev = NewLevel("15 Save Me");
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(-1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        lev = NewLevel("20 Tough");
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5));
        // Height and spacing both fall back to their defaults, giving type 5 with height 0 and
        // spacing 20.
        lev = AddPlatformToLevel(lev, NewPlatform(5));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("16 Bigger");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5));
        lev = AddPlatformToLevel(lev, NewPlatform(9));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("21 Stronger");
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("22 Focus");
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("23 Keen");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(-1, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("24 Graveyard");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("25 Death");
        lev = AddPlatformToLevel(lev, NewPlatform(8, 0, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("26 Believe");
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-1, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 10, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 30));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("27 Mountain");
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 15, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 20, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 15, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 20));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("28 Summit");
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 15, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 20, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 15, 10));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 20, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 15, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 20));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("29 Zen");
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 20));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);
        
        lev = NewLevel("30 Gauntlet");
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(-2, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 0, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 10, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 20));
        lev = AddPlatformToLevel(lev, NewPlatform(10, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(9, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(8, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(6, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(5, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(3, 0, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(2, 5, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(1, 10, 30));
        lev = AddPlatformToLevel(lev, NewPlatform(4, 0, 20));
        lev.Add("totalDistance", GetLevDistance(lev));
        levels.Add(lev);

        // This deactivation runs only after every GetLevDistance call has measured colliders.
        // GameObject.Find returns only active objects, so the object named "PreloadGameObjs" must
        // still be active at this point, and a second Find by name would not locate it once it has
        // been deactivated.
        GameObject.Find("PreloadGameObjs").SetActive(false);
	}

	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Starts a level dictionary holding only its name. The "platforms" key is created by the first
    /// AddPlatformToLevel call and "totalDistance" is added by Start afterwards.
    /// </summary>
    private Dictionary<string, object> NewLevel(string name)
    {
        Dictionary<string, object> lev = new Dictionary<string, object>();
        lev.Add("name", name);
        return lev;
    }

    /// <summary>
    /// Appends one platform to the level's list, creating the list on the first call, and returns
    /// the same level dictionary it was given, changed in place. Platforms keep the order of the
    /// calls, and that order is the platform index used by the getters.
    /// </summary>
    private Dictionary<string, object> AddPlatformToLevel(Dictionary<string, object> level, Dictionary<string, object> platform)
    {
        List<Dictionary<string, object>> platforms;

        // The first call for a level finds no key and starts a new list. Later calls fetch the
        // stored list by reference, so adding to it changes the stored list directly.
        if (level.ContainsKey("platforms"))
        {
            platforms = (List<Dictionary<string, object>>)level["platforms"];
        }
        else
        {
            platforms = new List<Dictionary<string, object>>();  
        }

        // Duplicates are allowed: the same settings added twice become two separate entries, as in
        // level "1 Simple".
        platforms.Add(platform);

        // This store is needed only on the first call, when the list is new. On later calls it
        // writes back the same reference it read.
        level["platforms"] = platforms;

        return level;
    }

    /// <summary>
    /// Builds one platform record. A positive type picks gc.platforms[type] and a negative type
    /// picks gc.specialPlatforms[-type - 1]. Height and spacing default to 0 and 20.
    /// </summary>
    private Dictionary<string, object> NewPlatform(int type, float height = 0f, float spacing = 20f)
    {
        Dictionary<string, object> plat = new Dictionary<string, object>();
        // Stored as a boxed int and stored values as boxed floats. The getters unbox with exactly
        // these types, and unboxing to any other type, even a numeric one, throws
        // InvalidCastException.
        plat.Add("type", type);
        plat.Add("height", height);
        plat.Add("spacing", spacing);

        return plat;
    }
    /// <summary>
    /// Returns the display name at list position level. An index outside 0 to GetLevelCount() - 1
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public string GetLevelName(int level)
    {
        Dictionary<string, object> lev = levels[level];
        return (string) lev["name"];
    }

    /// <summary>
    /// The count is 0 until Start has filled the list. Once Start has run, it equals the number of
    /// NewLevel blocks in Start.
    /// </summary>
    public int GetLevelCount()
    {
        return levels.Count;
    }

    /// <summary>
    /// Reads the platform list of one level. Valid platform indices for the other getters run from
    /// 0 to this count minus 1.
    /// </summary>
    public int GetLevelPlatformCount(int level)
    {
        Dictionary<string, object> lev = levels[level];
        // The cast matches the List type that AddPlatformToLevel stores, and every level built in
        // Start has at least one platform, so the key is present.
        List<Dictionary<string, object>> plats = (List<Dictionary<string, object>>)lev["platforms"];

        return plats.Count;
    }

    /// <summary>
    /// Computes a level's length from the widths of real colliders: the start piece's half-width,
    /// plus each platform's full width and spacing, minus the last platform's half-width. Example
    /// with a start half-width of 5 and two platforms of half-widths 3 and 4 and spacings 20 and
    /// 30: 5 + (6 + 20) + (8 + 30) - 4 = 65. It requires a non-empty "platforms" list and, for
    /// every type used, a matching "name/size" child under preGOs with a BoxCollider2D.
    /// </summary>
    private float GetLevDistance(Dictionary<string, object> lev)
    {
        List<Dictionary<string, object>> plats = (List<Dictionary<string, object>>)lev["platforms"];

        float dist = 0f;
        
        // The starting value comes from gc.platforms[0]. That entry is used only here, because
        // platform types in a level select gc.platforms only when they are greater than 0.
        // extents.x is half the world-space width of the collider's bounds.
        dist = preGOs.transform.FindChild(gc.platforms[0].name + "/size").GetComponent<BoxCollider2D>().bounds.extents.x;

        // Each platform, the last one included, adds its whole width and its spacing, so every
        // spacing value is counted exactly once.
        foreach (Dictionary<string, object> plat in plats)
        {
            GameObject platGO;
            int platType = (int)plat["type"];
            // Type selection: 1 reads gc.platforms[1], and -1 reads gc.specialPlatforms[0].
            if (platType > 0)
            {
                platGO = gc.platforms[platType];
            }
            else
            {
                // Maps negative types to zero-based indices: -1 gives 0 and -2 gives 1.
                platGO = gc.specialPlatforms[-platType - 1];
            }

            // extents.x * 2 turns the half-width into the full width. Spacing is unboxed as float,
            // which matches how NewPlatform stored it.
            dist += preGOs.transform.FindChild(platGO.name + "/size").GetComponent<BoxCollider2D>().bounds.extents.x * 2 + (float)plat["spacing"];
        }

        // Repeats the type lookup for the last platform, which is needed to remove half of its
        // width from the total built up by the loop.
        Dictionary<string, object> lastplat = plats[plats.Count - 1];
        GameObject lastplatGO;
        int lastplatType = (int)lastplat["type"];
        if (lastplatType > 0)
        {
            lastplatGO = gc.platforms[lastplatType];
        }
        else
        {
            lastplatGO = gc.specialPlatforms[-lastplatType - 1];
        }
        // After this step the total stops at the middle of the last platform's width instead of
        // its far edge, which balances the half-width added for the start piece.
        dist -= preGOs.transform.FindChild(lastplatGO.name + "/size").GetComponent<BoxCollider2D>().bounds.extents.x;

        // Start stores this as a boxed float under "totalDistance", and GetLevelDistance reads it
        // back without measuring again.
        return dist;
    }

    /// <summary>
    /// Returns the distance worked out once in Start. No collider is measured here, so this stays
    /// valid after the preload objects have been deactivated.
    /// </summary>
    public float GetLevelDistance(int level)
    {
        Dictionary<string, object> lev = levels[level];
        // Unboxes as float, the type GetLevDistance returned when Start stored it.
        return (float)lev["totalDistance"] ;
    }

    /// <summary>
    /// Looks up the level, then the platform at position platform in its list. Either index being
    /// out of range throws ArgumentOutOfRangeException.
    /// </summary>
    public float GetPlatformHeight(int level, int platform)
    {
        Dictionary<string, object> lev = levels[level];
        List<Dictionary<string, object>> plats = (List<Dictionary<string, object>>)lev["platforms"];
        Dictionary<string, object> plat = plats[platform];

        // Height was boxed as float by NewPlatform, so this unbox matches even where Start passed
        // an integer literal.
        return (float)plat["height"];
    }

    /// <summary>
    /// Same lookup as GetPlatformHeight. It returns the spacing value that GetLevDistance added
    /// after this platform's width, which is 20 unless another value was given.
    /// </summary>
    public float GetPlatformSpacing(int level, int platform)
    {
        Dictionary<string, object> lev = levels[level];
        List<Dictionary<string, object>> plats = (List<Dictionary<string, object>>)lev["platforms"];
        Dictionary<string, object> plat = plats[platform];

        return (float)plat["spacing"];
    }

    /// <summary>
    /// Returns the raw type number. A positive value means an index into gc.platforms, and a
    /// negative value -n means gc.specialPlatforms[n - 1], following the same mapping as
    /// GetLevDistance.
    /// </summary>
    public int GetPlatformType(int level, int platform)
    {
        Dictionary<string, object> lev = levels[level];
        List<Dictionary<string, object>> plats = (List<Dictionary<string, object>>)lev["platforms"];
        Dictionary<string, object> plat = plats[platform];

        // Unboxes as int, matching NewPlatform's int parameter.
        return (int)plat["type"];
    }
}
