/*
 * Runs the tutorial: it hides every Enemy-tagged object, disables the control buttons, then walks
 * through tilt, gas, brake, mine and rocket hints by timing label text and button highlight colors
 * in one coroutine. At the end, about 23.5 seconds in, it re-enables the buttons, shows the
 * enemies again and switches the static state to off.
 */
using UnityEngine;
using System.Collections;

public class InGameHelp : MonoBehaviour
{

    public enum State
    {
        on,
        off,
    }

    /// <summary>
    /// Static, so it keeps its value across scene loads; only StartHelp changes it, to off, and
    /// nothing here sets it back to on.
    /// </summary>
    public static State states = State.on;

    public UILabel letMeExplain;
    private GameObject[] enemies;

    public UIButton brake;
    public UIButton gas;
    public UIButton bomb;
    public UIButton rocket;
    public UIButton repeat;
    public UISprite tilt;

    public CarController ggController;
    public Guns gun;
    // Use this for initialization
    void Start()
    {
        // Enemies are collected before the coroutine deactivates them, since
        // FindGameObjectsWithTag returns only active objects.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // The coroutine runs up to its first wait immediately, so the enemies are hidden before
        // the buttons below are disabled in this same frame.
        StartCoroutine("StartHelp");

        brake.isEnabled = false;
        gas.isEnabled = false;
        bomb.isEnabled = false;
        rocket.isEnabled = false;
        repeat.isEnabled = false;

    }

    IEnumerator StartHelp()
    {
        foreach (GameObject enemy in enemies)
        {
            enemy.SetActive(false);
        }

        tilt.gameObject.SetActive(true);
        letMeExplain.text = "To move left or right tilt your device";
        yield return new WaitForSeconds(5);
        letMeExplain.text = string.Empty;
        tilt.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);

        letMeExplain.text = "To move forward tap to gas button";
        // The button is drawn in its pressed color and its AxisTouchButton IsHelping flag is
        // raised for 1.5 seconds, then both are reverted.
        gas.GetComponent<UISprite>().color = gas.pressed;
        gas.GetComponent<AxisTouchButton>().IsHelping = true;
        yield return new WaitForSeconds(1.5f);

        letMeExplain.text = string.Empty;
        gas.GetComponent<UISprite>().color = gas.defaultColor;
        gas.GetComponent<AxisTouchButton>().IsHelping = false;
        yield return new WaitForSeconds(2);

        letMeExplain.text = "To stop or move backward tap to brake button";
        brake.GetComponent<UISprite>().color = brake.pressed;
        brake.GetComponent<AxisTouchButton>().IsHelping = true;
        yield return new WaitForSeconds(2);

        letMeExplain.text = string.Empty; 
        brake.GetComponent<UISprite>().color = brake.defaultColor;
        brake.GetComponent<AxisTouchButton>().IsHelping = false;
        yield return new WaitForSeconds(2);

        // Stops the car that the gas and brake demonstration set moving, before the weapon
        // demonstrations.
        ggController.gameObject.rigidbody.velocity = Vector3.zero;
        yield return new WaitForSeconds(1);

        letMeExplain.text = "To lay bomb tap to this button";
        bomb.GetComponent<UISprite>().color = bomb.pressed;
        // These demo calls go through the same Guns methods as a real press, so they use up one
        // mine and one missile from that Guns stock.
        gun.LayMine();
        yield return new WaitForSeconds(2);

        letMeExplain.text = string.Empty;
        bomb.GetComponent<UISprite>().color = bomb.defaultColor;
        yield return new WaitForSeconds(2);

        letMeExplain.text = "To launch rocket tap to this button";
        rocket.GetComponent<UISprite>().color = rocket.pressed;
        gun.BlustoffRocket();
        yield return new WaitForSeconds(2);

        letMeExplain.text = string.Empty;
        rocket.GetComponent<UISprite>().color = rocket.defaultColor;
        yield return new WaitForSeconds(1);

        letMeExplain.text = "Try yourself";
        yield return new WaitForSeconds(2);
        letMeExplain.text = string.Empty;

        brake.isEnabled = true;
        gas.isEnabled = true;
        bomb.isEnabled = true;
        rocket.isEnabled = true;
        repeat.isEnabled = true;
        foreach (GameObject enemy in enemies)
        {
            enemy.SetActive(true);
        }
        states = State.off;
    }
}
