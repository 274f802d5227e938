/*
 * Holds one enemy's health and rewards. Each hit takes GameManager damage times dmgModifier and
 * pays moneyToGive. The hit that takes health to zero or below hands the object to EnemyManager
 * for replacement and pays the kill rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{

    public float curHp;
    public int maxHp;
    public int ExpToGive;
    public int moneyToGive;
    public float damageAmount = 1;
    public Image healthBarFill;
    public int heal;
    
   
    
    public void Damage()
    {
        curHp -= GameManager.instance.damage *  GameManager.instance.dmgModifier;
        healthBarFill.fillAmount = curHp / maxHp;
        GameManager.instance.AddMoney(moneyToGive);

        if (curHp <= 0)
        {
            Dead();
        }
    }

    public void Dead()
    {
        EnemyManager.instance.ReplaceEnemy(this.gameObject);
        GameManager.instance.AddExp(ExpToGive);
        // The kill bonus is deadMoney times one plus the modifier, so 350 with a modifier of 0.5
        // pays 525.
        GameManager.instance.AddMoney(GameManager.instance.deadMoney + GameManager.instance.deadMoney * GameManager.instance.deadMoneyModifier);
     
        if (GameManager.instance.curPlayerHp > GameManager.instance.maxPlayerHp)
        {
            GameManager.instance.curPlayerHp = GameManager.instance.maxPlayerHp;
        }
        else
        {
            // Health is clamped after healing, so 190 plus 20 with a maximum of 200 ends at 200.
            GameManager.instance.curPlayerHp += heal;
            
            if (GameManager.instance.curPlayerHp > GameManager.instance.maxPlayerHp)
            {
                GameManager.instance.curPlayerHp = GameManager.instance.maxPlayerHp;
            }
        }
    }


}
