/*
 * Row of base data for a dice, with a rarity enum numbered from 1. GetSkill parses the skill
 * string into floats on the first call and caches the array, so later changes to skill are not
 * seen.
 */
using UnityEngine;

public class DiceDasics
{
    public enum Equality
    {
        /// <summary>
        /// Numbering starts at 1, so the four rarities map to 1 through 4.
        /// </summary>
        common = 1,
        rare,
        epic,
        legend,
    }
    public int id;
    //编码
    public string code;
    public int rarity;
    public string attack_effect;
    public int aggressivity;
    public float attack_speed;
    public int target;
    public string skill;
    public string unit;
    public string dice_icon;
    public string dice_attribute_icon;
    public string skill_txt;
    public string txt;
    public string in_the_game_dice_icon;
    public string bullet_icon;
    public string gun_muzzle_colour_number;
    public string name;
    public float bullet_speed;
    public string gun_muzzle_upgrade;
    private float[] skillValuse;

    public float[] GetSkill()
    {
        if(skillValuse == null) {
            // Parsed only while the cache is still null.
            skillValuse = MyTools.GetParameterToFloat(skill);
        }

        return skillValuse;
    }
}
