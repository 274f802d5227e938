/*
 * Runs the passive attacks and sets the shop prices. Each entry in autoClick is one bought clicker
 * and holds the time of its last strike. Update hits the current enemy once a second for each
 * entry, then recomputes the damage, armour and heart-conversion prices from GameManager's
 * modifier, armour and level. The buy handlers check a balance, spend it through GameManager and
 * change the stat that the next Update prices from.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AutoClickManager : MonoBehaviour
{
    /// <summary>
    /// Each clicker keeps its own timer, so two clickers bought at different moments strike at
    /// different moments.
    /// </summary>
    public List<float> autoClick    = new List<float>();
    public int damageMultiplierPrice = 1;
    public int autoClickPrice;
    public float heartsConvertPrice = 5000;
    public float armourCostPrice = 1;
    public TextMeshProUGUI quantityText;


    // Update is called once per frame
    public void Update()
    {
        //auto clickers

        for (int i = 0; i < autoClick.Count; i++)
        {
            // The timestamp is reset to the current time, not advanced by one second, so a late
            // frame delays every later strike of that clicker.
            if (Time.time - autoClick[i] >= 1 )
            {
                autoClick[i] = Time.time;
                // Once the game is lost there is no enemy left to hit.
                if (EnemyManager.instance.curEnemy != null)
                {
                    // A killing hit replaces curEnemy through Enemy.Dead, so later clickers in the
                    // same loop strike the new enemy.
                    EnemyManager.instance.curEnemy.Damage();
                }
            }

           
        }

        //prices

        if (GameManager.instance.dmgModifier == 1.25f)
        {
            damageMultiplierPrice = 2;
        }

        // One step a purchase: 1.5 costs 3, 1.75 costs 4 and 2 costs 5.
        if (GameManager.instance.dmgModifier > 1.25f && GameManager.instance.dmgModifier < 1.6f)
        {
            damageMultiplierPrice = 3;
        }

        if (GameManager.instance.dmgModifier > 1.5f && GameManager.instance.dmgModifier < 1.8f)
        {
            damageMultiplierPrice = 4;
        }

        if (GameManager.instance.dmgModifier > 1.75f && GameManager.instance.dmgModifier <= 2f)
        {
            damageMultiplierPrice = 5;
        }

        // Exact float comparisons; OnBuyArmour rounds armour to two decimals so that it lands on
        // these values.
        if (GameManager.instance.armour == 0.1f)
        {
            armourCostPrice = 2;
        }

        if (GameManager.instance.armour == 0.2f)
        {
            armourCostPrice = 3;
        }

        if (GameManager.instance.armour == 0.3f)
        {
            armourCostPrice = 4;
        }

        if (GameManager.instance.armour == 0.4f)
        {
            armourCostPrice = 5;
        }

        // These are set only on the exact levels, so level 9 keeps 8000 and levels above 10 keep
        // 15000.
        if (GameManager.instance.level == 8)
        {
            heartsConvertPrice = 8000;
        }

        if (GameManager.instance.level == 10)
        {
            heartsConvertPrice = 15000;
        }

       

    }

    public void OnBuyAutoClicker()
    {
        if (GameManager.instance.money >= autoClickPrice)
        {
            GameManager.instance.RemoveMoney(autoClickPrice);
            // The new clicker's first strike lands one second after purchase.
            autoClick.Add(Time.time);
            quantityText.text = autoClick.Count.ToString();
        }
    }
    public void OnBuyDamageIncrease()
    {
        if (GameManager.instance.hearts >= damageMultiplierPrice)
        {
            GameManager.instance.RemoveHearts(damageMultiplierPrice);      
            GameManager.instance.dmgModifier += 0.25f;
        }
        // This runs whether or not the purchase went through.
        if (GameManager.instance.dmgModifier == 1.25f)
        {
            damageMultiplierPrice = 2;
        }
    }
    public void OnConvertHearts()
    {
        if (GameManager.instance.money >= heartsConvertPrice)
        {
            GameManager.instance.RemoveMoney(heartsConvertPrice);
            GameManager.instance.hearts++;
            EnemyManager.instance.heartText.text = "x " + GameManager.instance.hearts.ToString();
        }
    }

    public void OnBuyArmour()
    {
        if (GameManager.instance.hearts >= armourCostPrice)
        {
            GameManager.instance.RemoveHearts(armourCostPrice);
            // Each purchase adds 0.05, so the price rises only on every second buy: 0 to 0.05
            // keeps price 1, and 0.05 to 0.1 makes it 2.
            GameManager.instance.armour = (float)System.Math.Round(GameManager.instance.armour + 0.05f, 2);
            GameManager.instance.armourText.text = GameManager.instance.armour.ToString() + "x" ;
        }
        
    }

}
