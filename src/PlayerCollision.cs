/*
 * Runs the player's per-frame fuel and speed-boost countdowns and reacts to trigger contacts by
 * the tag of the object touched. Enemy, side-collider and damage contacts end the run, a fuel
 * timer reaching zero ends it as well, and coin, boost and fuel pickups update counters and speed.
 * State is shared through GameManager.Instance (fuel bar, speed, HUD texts) and the static
 * GameManager.over flag. The static instance lets ShopControlScript refill fueltime and restart
 * draining after a rewarded ad. When a run ends, wait() swaps the HUD for the continue button
 * after 1.5 s, and ONOFF() blinks the player's first child.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCollision : MonoBehaviour
{
    /// <summary>
    /// Only the first PlayerCollision to run Start is stored here; later ones leave it unchanged.
    /// </summary>
    public static PlayerCollision instance;
    public float Dist_From_Finish;
    /// <summary>
    /// Set by a boost pickup; while true, Update counts totaltime down and removes the boost when
    /// it reaches zero.
    /// </summary>
    bool checkBoost;
    /// <summary>
    /// Seconds left on the active boost; reset to 5 each time a boost expires.
    /// </summary>
    float totaltime = 5.0f;
    [HideInInspector]
    public float fueltime;
    [HideInInspector]
    public bool checkFuel;


    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Start reads GameManager.Instance, so that must already be assigned; the bar's max and
        // value are both FuelPower, so it starts full.
        GameManager.Instance.FuelBar.maxValue = GameManager.Instance.FuelPower;
        GameManager.Instance.FuelBar.value = GameManager.Instance.FuelBar.maxValue;
        fueltime = GameManager.Instance.FuelPower;
    }

    void Update()
    {
        if (checkBoost)
        {
            // The countdown shows whole seconds, so a value of 4.6 displays as "5".
            totaltime -= Time.deltaTime;
            GameManager.Instance.boosttime_text.text = Mathf.RoundToInt(totaltime).ToString();
            if (totaltime <= 0)
            {
                // Takes back the 0.5 added on pickup, clears the boost label and rearms the timer
                // for the next boost.
                GameManager.Instance.Speed -= 0.5f;
                GameManager.Instance.boosttime_text.text = string.Empty;
                GameManager.Instance.boost_counter = 0;
                totaltime = 5.0f;
                checkBoost = false;
            }
        }

        if (checkFuel)
        {
            fueltime -= Time.deltaTime;
            GameManager.Instance.FuelBar.value = fueltime;
            // The warning sound's play call repeats every frame once 3 s or less of fuel remain.
            if (fueltime <= 3.0f)
            {
                AudioManager.instance.play("FuelIndicator");
            }
            // Running dry ends the run the same way an enemy hit does, with the HUD swap and the
            // blink.
            if (fueltime <= 0.0f)
            {
                GameManager.over = true;
                StartCoroutine(wait());
                StartCoroutine(ONOFF());
                AudioManager.instance.stop("FuelIndicator");
                AudioManager.instance.stop("MoverStop");
                AudioManager.instance.stop("MoverStart");
                // Clearing the flag stops this block from firing again every frame after the run
                // ends.
                checkFuel = false;
            }

        }
    }
    private void OnTriggerEnter(Collider obj)
    {

        // An enemy hit destroys the enemy's parent after 0.78 s, turns on camera shake and starts
        // both end-of-run coroutines.
        if (obj.gameObject.tag == "enemy")
        {
            GameManager.over = true;
            Destroy(obj.transform.parent.gameObject, 0.78f);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>().enabled = true;
            StartCoroutine(wait());
            StartCoroutine(ONOFF());
            AudioManager.instance.play("StoneHit");
            AudioManager.instance.stop("MoverStop");
            AudioManager.instance.stop("MoverStart");


        }

        // A side hit frees the player and camera rigidbodies under gravity so both fall, and stops
        // the tyre animations; unlike an enemy hit, the player does not blink.
        if (obj.gameObject.tag == "SideCol")
        {
            GameManager.over = true;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().isKinematic = false;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().useGravity = true;
            Destroy(obj.gameObject, 0.78f);
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().isKinematic = false;
            if (GameObject.Find("FrontTyre").activeInHierarchy)
            {
                GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = false;
            }
            if (GameObject.Find("BackTyre").activeInHierarchy)
            {
                GameObject.Find("BackTyre").GetComponent<Animator>().enabled = false;
            }
            StartCoroutine(wait());
            AudioManager.instance.play("Drop");
            AudioManager.instance.stop("MoverStop");
            AudioManager.instance.stop("MoverStart");
        }
        // Same fall sequence as a side hit, but the touched object is not destroyed.
        if (obj.gameObject.tag == "Damage")
        {
            GameManager.over = true;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().isKinematic = false;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().isKinematic = false;
            if (GameObject.Find("FrontTyre").activeInHierarchy)
            {
                GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = false;
            }
            if (GameObject.Find("BackTyre").activeInHierarchy)
            {
                GameObject.Find("BackTyre").GetComponent<Animator>().enabled = false;
            }
            StartCoroutine(wait());
            AudioManager.instance.play("Drop");
            AudioManager.instance.stop("MoverStop");
            AudioManager.instance.stop("MoverStart");
        }



        if (obj.gameObject.tag == "Coin")
        {
            Destroy(obj.gameObject);
            // The pre-increment means the label already counts the coin just collected.
            GameManager.Instance.Coin_text.text = (++GameManager.Instance.CoinCounter).ToString();
            if (AudioManager.instance)
            {
                AudioManager.instance.play("Coin");
            }

        }
        if (obj.gameObject.tag == "boost")
        {
            // Adds 0.5 to speed; Update removes 0.5 once totaltime runs out.
            GameManager.Instance.Speed += 0.5f;
            checkBoost = true;
            if (AudioManager.instance)
            {
                AudioManager.instance.play("boost");
            }
        }
        if (obj.gameObject.tag == "Fuel")
        {
            Destroy(obj.gameObject);
            // Refills to full and silences the low-fuel warning; the bar catches up on the next
            // Update in which checkFuel is true.
            fueltime = GameManager.Instance.FuelPower;
            AudioManager.instance.stop("FuelIndicator");
            AudioManager.instance.play("FuelPick");
        }
    }

    /// <summary>
    /// After 1.5 s, hides the distance, coin and fuel HUD, shows the continue button and sets
    /// Check_Cont. The out-of-fuel text depends only on remaining fuel, so a crash with 3 s or less
    /// left also shows it.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(1.5f);
        GameManager.Instance.Distance_Text.transform.parent.gameObject.SetActive(false);
        GameManager.Instance.Coin_text.transform.parent.gameObject.SetActive(false);
        GameManager.Instance.FuelBar.gameObject.SetActive(false);
        GameManager.Instance.ContinueBtn.SetActive(true);
        GameManager.Instance.Check_Cont = true;
        if (fueltime <= 3.0f)
        {
            GameManager.Instance.OutFueltext.text = "Out  Of  Fuel  !";
        }
    }

    /// <summary>
    /// Turns the player's first child off and on twice at 0.1 s steps (0.4 s in all), then stops
    /// any active tyre animators.
    /// </summary>
    IEnumerator ONOFF()
    {
        yield return new WaitForSeconds(0.1f);
        GameManager.Instance.Player.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        GameManager.Instance.Player.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        GameManager.Instance.Player.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        GameManager.Instance.Player.transform.GetChild(0).gameObject.SetActive(true);
        if (GameObject.Find("FrontTyre").activeInHierarchy)
        {
            GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = false;
        }
        if (GameObject.Find("BackTyre").activeInHierarchy)
        {
            GameObject.Find("BackTyre").GetComponent<Animator>().enabled = false;
        }
    }


}
