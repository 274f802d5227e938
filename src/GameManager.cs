/*
 * Holds the run's shared state as a singleton: money, hearts, XP and level, player health, armour
 * and lives. Each frame Update derives the auto-clicker price and kill bonus from the level and
 * drains player health by the current enemy's damage less armour. It spends a life when health
 * reaches zero and shows the lose or win screen. Money, XP and spent hearts go through the methods
 * below, which also refresh the matching text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public int curXp;
    public float maxXp;
    public float xpModifier = 1.5f;
    public int level;
    public Image XpBarFill;
    public int damage = 1;
    public float dmgModifier = 1;
    public AutoClickManager autoClick;
    public TextMeshProUGUI levelText;
    public float money;
    public float xp;
    public TextMeshProUGUI moneyText;
    public static GameManager instance;
    public float hearts;
    public Image playerHealthBarFill;
    public float deadMoney = 350;
    public float curPlayerHp = 200;
    public float maxPlayerHp = 200;
    public float deadMoneyModifier;
    public float armour ;
    public TextMeshProUGUI armourText;
    public GameObject[] lives;
    public GameObject lifeHeart;
    public int life = 3;

    

    public GameObject youLose;
    public GameObject youWin;

    private void Awake()
    {
        instance = this;

        if (level == 10)
        {
            deadMoney = 350;
        }

      

        // The last icon in lives is hidden first, and the life checks walk back through the last
        // three, so lives needs at least three entries.
        lifeHeart = lives[lives.Length -1];
    }

    private void Update()
    {

        // Level 4 matches both of the first two checks, and the later one wins with 5000. Levels
        // from 13 up keep the last price set.
        if (level <= 4)
        {
            autoClick.autoClickPrice = 1600;
        }

        if (level >= 4 && level < 8)
        {

            autoClick.autoClickPrice = 5000;
        }

        if (level >= 8 && level < 10)
        {

            autoClick.autoClickPrice = 15000;
        }

        if (level >= 10 && level < 13)
        {
            autoClick.autoClickPrice = 30000;
        }

           if (EnemyManager.instance.curEnemy != null && level > 1)
        {
            // Health drains continuously from level 2 on, so damageAmount 10 with armour 0.2 takes
            // 8 health a second.
            curPlayerHp -= (EnemyManager.instance.curEnemy.damageAmount - EnemyManager.instance.curEnemy.damageAmount * armour) * Time.deltaTime;
        }

        if (level == 1)
        {
            deadMoney = 400;
        }

        if (level == 2)
        {
            deadMoney = 480;   
        }

        if (level == 3)
        {
            deadMoney = 560;
        }

        if (level >= 4 && level < 8)
        {
            deadMoney = 800;
        }

        if (level >= 8 && level < 10)
        {

            deadMoney = 1600;
        }

        if (level >= 10 && level < 13)
        {

            deadMoney = 2800;
        }

        // The maxPlayerHp check lets this run once, on the first frame at level 8.
        if (level == 8 && maxPlayerHp == 200)
        {
            maxPlayerHp = 400;
            curPlayerHp = 400;
        }

        //fim jogo

        if (curPlayerHp <= 0 && life == 3)
        {
            // Each lost life hides one more icon and refills health to maxPlayerHp, so the next
            // branch cannot also fire in the same frame.
            lifeHeart.SetActive(false);
            curPlayerHp = maxPlayerHp;
            life --;
        }

        if (lifeHeart == lives[lives.Length -1] && curPlayerHp <= 0 && life == 2)
        {
            lifeHeart = lives[lives.Length - 2];
            lifeHeart.SetActive(false);
            curPlayerHp = maxPlayerHp;
            life--;
        }

        if (lifeHeart == lives[lives.Length -2] && curPlayerHp <= 0 && life == 1)
        {
            lifeHeart = lives[lives.Length - 3];
            lifeHeart.SetActive(false);
            curPlayerHp = maxPlayerHp;
            life--;
        }

        // Runs every frame once lives reach zero; the enemy is destroyed on the first.
        if (life == 0)
        {
            youLose.SetActive(true);
            if (EnemyManager.instance.curEnemy != null)
            {
                Destroy(EnemyManager.instance.curEnemy.gameObject);
            }

        }

        if (level == 12)
        {
            youWin.SetActive(true);
        }

        // This is set last so the bar shows this frame's damage, refills and level changes.
        playerHealthBarFill.fillAmount = curPlayerHp / maxPlayerHp;
    }

    public void AddMoney(float amount)
    {
        money += amount;
        moneyText.text = money.ToString();
    }

    public void RemoveMoney(float amount)
    {
        // There is no balance check here; the shop methods test the balance before calling.
        money -= amount;
        moneyText.text = money.ToString();
    }

    /// <summary>
    /// On level-up leftover XP is discarded, HP refills and the threshold grows by xpModifier, e.g.
    /// 100 to 150.
    /// </summary>
    public void AddExp(int exp)
    {
        xp += exp;

        // One call raises at most one level, however much XP it brings.
        if (xp >= maxXp)
        {
            level++;
            curPlayerHp = maxPlayerHp;
            levelText.text = "Level "+ level.ToString();
            xp = 0;
           maxXp *= xpModifier;
            XpBarFill.fillAmount = xp / maxXp;

        }
        else
        {
            XpBarFill.fillAmount = xp / maxXp;
        }
    }

    public void RemoveHearts(float amount)
    {
        hearts -= amount;
        EnemyManager.instance.heartText.text = "x " + hearts.ToString();
    }


}
