/*
 * Owns the single live enemy. Awake takes the enemy already tagged in the scene as the first
 * target. After that, each death goes through ReplaceEnemy, which destroys the old object,
 * instantiates a prefab chosen by GameManager.level under the canvas, points curEnemy at it and
 * may award a heart.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public GameObject[] enemyPrefabs;
    public List<Enemy> scripts = new List<Enemy>();
    public Enemy curEnemy;
    public GameObject[] enemies;
    public AutoClickManager autoclick;
    public RectTransform canvas;

    public static EnemyManager instance;
    public TextMeshProUGUI heartText;

    private GameObject enemyToSpawn;
    public int randomHeart;

    private void Awake()
    {

        instance = this;

        // This needs an object tagged Enemy with an Enemy component in the scene at load, or this
        // line throws.
        curEnemy = GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy>();

    }

    private void Update()
    {

    }

    public void SpawnEnemy()
    {
        int ranX = UnityEngine.Random.Range(0, Screen.width);
        int ranY = UnityEngine.Random.Range(0, Screen.height);

        Vector3 position = new Vector3(960, 540, 0);


        // Integer Random.Range excludes its upper bound. Levels 1 to 3 pick 0 or 1, 4 to 7 pick 2
        // to 7, and 8 and 9 pick 7 to 13. At 10 and 11 the last check wins and picks 14 to 17, so
        // the array needs 18 entries.
        if (GameManager.instance.level == 0)
        {
            enemyToSpawn = enemyPrefabs[0];
        }

        if (GameManager.instance.level >= 1 && GameManager.instance.level < 4)
        {
            enemyToSpawn = enemyPrefabs[UnityEngine.Random.Range(0, 2)];
        }

        if (GameManager.instance.level >= 4 && GameManager.instance.level < 8)
        {
            enemyToSpawn = enemyPrefabs[UnityEngine.Random.Range(2,8)];
        }

        if (GameManager.instance.level >= 8 && GameManager.instance.level < 12)
        {
            enemyToSpawn = enemyPrefabs[UnityEngine.Random.Range(7,14)];
        }

        if (GameManager.instance.level >= 10 && GameManager.instance.level < 114)
        {
            enemyToSpawn = enemyPrefabs[UnityEngine.Random.Range(14, 18)];

        }

       
        // At levels outside every range, enemyToSpawn keeps the prefab picked on the previous
        // spawn.
        GameObject enemy = Instantiate(enemyToSpawn, position, Quaternion.identity, canvas);

        curEnemy = enemy.GetComponent<Enemy>();
    }
    public void ReplaceEnemy(GameObject enemy)
    {
       
        Destroy(enemy);
        SpawnEnemy();
        

        randomHeart = UnityEngine.Random.Range(0, 100);

        // Range(0, 100) yields 0 to 99, so six values out of a hundred award a heart.
        if (randomHeart <= 5)
           
        {
            GameManager.instance.hearts++;
            heartText.text = "x " + GameManager.instance.hearts.ToString();
        }
    }
}
