/*
 * Collects shared constants: the Tool enum, PlayerPrefs keys prefixed with GAME_NAME, scene names,
 * and in-app product ids with their price keys. Two helpers compare BeardDetails lists by name and
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class Utility
{
    /// <summary>
    /// Names become PlayerPrefs keys through ToString and values become ids through an int cast, so
    /// renaming or reordering changes saved and passed tool ids.
    /// </summary>
    public enum Tool
    {
        RAZOR_1,
        RAZOR_2,
        RAZOR_3,
        TRIMMER_1,
        TRIMMER_2,
        TRIMMER_3,
        SCISSOR,
        COMB_1,
        COMB_2,
        SHAVING_LOTION,
        SHOWER,
        TOWEL,
        PERFUME,
        NONE,
        SCISSORFORBEARD
    };

    public static string GAME_NAME = "BarberShop3D_";
    public static string COIN = GAME_NAME + "coin";
    public static string LEVEL_NUMBER = GAME_NAME + "Level_Number_";
    public static string LAST_STATE = GAME_NAME + "Last_State";
    public static string COMPLETE = GAME_NAME + "Complete";
    public static string FAILED = GAME_NAME + "Failed";
    public static string Sound = GAME_NAME + "Sound";
    public static string Music = GAME_NAME + "Music";
    
    public static string MAIN_MENU = "MainMenu";
    public static string LEVEL_SELECTION = "LevelSelection";
    public static string SHOP = "Shop";
    public static string GAME_PLAY = "GamePlay";
    public static string LEVEL_TASK = "LevelTask";
    public static string TASK_COMPLETE = "Task Complete";
    public static string ANIMATION = "Animation";

    public const string COIN_PACK_1 = "co.elsalio.barber.shop.simulator.3d.200coins";
    public const string COIN_PACK_2 = "co.elsalio.barber.shop.simulator.3d.500coins";
    public const string COIN_PACK_3 = "co.elsalio.barber.shop.simulator.3d.1000coins";

    /// <summary>
    /// These match ShopItem's "Currency " + itemName key when itemName is a product id.
    /// </summary>
    public static string PACK_1_CURRENCY = "Currency " + COIN_PACK_1;
    public static string PACK_2_CURRENCY = "Currency " + COIN_PACK_2;
    public static string PACK_3_CURRENCY = "Currency " + COIN_PACK_3;

    public static string LAST_UNLOCKED_LEVEL = GAME_NAME + "LastUnlockedLevel";
    public static string NEXT_FACE = GAME_NAME + "NextFace";
    public static string LAST_BEARD_STYLE = GAME_NAME + "LastBeardStyle";
    public static string GAMECOMPLETE = GAME_NAME + "GameComplete";
    


    /// <summary>
    /// Compares every pair of entries and adds list1's element once per match, so one element
    /// matching two entries in list2 appears twice.
    /// </summary>
    public static List<BeardDetails> FindCommon(List<BeardDetails> list1, List<BeardDetails> list2)
    {
        List<BeardDetails> commonList = new List<BeardDetails>();
        for (int i = 0; i < list1.Count; i++)
        {
            for (int j = 0; j < list2.Count; j++)
            {
                if ((list1[i].name == list2[j].name) && (list1[i].type == list2[j].type))
                {
                    commonList.Add(list1[i]);
                }
            }
        }
        return commonList;
    }

    /// <summary>
    /// Since common holds list1's own elements, each element with a name-and-type match in list2 is
    /// removed from a copy; for example, list1 {A, B} and list2 {B} give {A}, and list1 is not
    /// changed.
    /// </summary>
    public static List<BeardDetails> Difference(List<BeardDetails> list1, List<BeardDetails> list2)
    {
        List<BeardDetails> common = FindCommon(list1, list2);

        List<BeardDetails> final = list1.ToList();
       
        final.RemoveAll(item => common.Contains(item));
        
        return final;
    }


}
