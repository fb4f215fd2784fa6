/*
 * Holds a chest's stored money and its label; Player adds to it, and Main and CircularTimer
 * compare the totals.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureChestScript : MonoBehaviour {

    public int money;
    public Text moneyText;
    public Vector3 minChestScale;
    public Vector3 maxChestScale;

    void Start() { }

    void Update() { }

}
