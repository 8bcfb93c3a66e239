/*
 * Handles an enemy's trigger contacts. A "View" contact moves the enemy to a random waypoint. A
 * "DamageCollider" contact lowers the health slider under that collider's parent and loads the
 * Game Over scene at zero. A "HitCollider" from a car faster than 20 lowers this enemy's own
 * slider. Start caches what these steps read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemyTriggerController : MonoBehaviour
{

    HudCameraScript hudScript;
    Slider enemylifeSlider;
    int levelPrefs;
    public GameObject particleEffect;
    // Use this for initialization
    void Start()
    {
        enemylifeSlider = GetComponentInChildren<Slider>();
        hudScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<HudCameraScript>();
        // The saved level is used 1-based, so Level 3 reads hudScript.levels[2].
        levelPrefs = PlayerPrefs.GetInt("Level");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().gameObject.tag == "View")
        {
            ReSpawn(gameObject);
        }

        if (other.GetComponent<Collider>().gameObject.tag == "DamageCollider")
        {
            // This slider belongs to the other object's parent, not to this enemy.
            Slider slider = other.transform.parent.GetComponentInChildren<Slider>();
            slider.value -= 1;
            if (slider.value == 0)
            {
                PlayerPrefs.SetInt("Earning", 0);
                PlayerPrefs.SetInt("Time", 0);
                PlayerPrefs.SetString("GameOver", "Crash");
                Application.LoadLevel("Game Over");
            }
        }
        else if (other.GetComponent<Collider>().gameObject.tag == "HitCollider" && other.GetComponentInParent<RCC_CarControllerV3>().speed > 20f)
        {
            GameObject go = Instantiate(particleEffect, transform.position, Quaternion.identity);
            // Each spawned effect lives one second.
            StartCoroutine(DestroyParticle(go));
            enemylifeSlider.value -= 1;
            if (enemylifeSlider.value == 0)
            {
                // Each defeated enemy counts down its level's total. Reaching zero or below flags
                // the HUD's game-over state.
                hudScript.levels[levelPrefs - 1].totalEnemies--;
                gameObject.SetActive(false);
                if (hudScript.levels[levelPrefs-1].totalEnemies <= 0)
                {
                    hudScript.isGameOver = true;
                }
            }
        }
    }

    void ReSpawn(GameObject go)
    {
        // The integer Random.Range excludes its maximum, so with five waypoints the index is 0 to
        // 4.
        int randomIndex = Random.Range(0, hudScript.wayPointsParent.transform.childCount);
        go.transform.position = hudScript.wayPointsParent.transform.GetChild(randomIndex).position;
        go.transform.rotation = hudScript.wayPointsParent.transform.GetChild(randomIndex).rotation;
    }

    IEnumerator DestroyParticle(GameObject go)
    {
        yield return new WaitForSeconds(1.0f);
        Destroy(go);
        StopCoroutine(DestroyParticle(go));
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(2f);
        // Records a fixed earning of 150 and the HUD time for the LevelComplete result.
        PlayerPrefs.SetInt("Earning", 150);
        PlayerPrefs.SetInt("Time", (int)hudScript.mytime);
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        SceneManager.LoadScene("Game Over");
        StopCoroutine(wait());
    }
}
