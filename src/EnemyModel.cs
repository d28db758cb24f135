/*
 * Plain data for one enemy's level, health, gold drop and damage modifiers.
 */
using UnityEngine;

public class EnemyModel
{
    public int level;
    public double maxHp;
    public double currentHp;
    public double goldDrop;
    public double dot;
    public double xDamage;
    public double xCriDmg;
    public double criChance;

    public EnemyModel() { }

    public EnemyModel(int level, double maxHp, double goldDrop)
    {
        this.level = level;
        this.maxHp = maxHp;
        // A new enemy starts at full health; xCriDmg is not set here and stays 0.
        this.currentHp = maxHp;
        this.goldDrop = goldDrop;
        this.dot = 0;
        this.xDamage = 1;
        this.criChance = 0;
    }
}
