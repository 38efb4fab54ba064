/*
 * Holds inspector data only: stat bonuses and a Special kind chosen from five options. Its Start
 * and Update do nothing with these fields.
 */
using UnityEngine;

public class specialAbility : MonoBehaviour
{
    public enum Special
    {
        increaseStat, Teleport, DoubleCombo, MoneyIncrease, ExpIncrease
        
    }
	
	#region Stats
    public int slap;
    public int pass;
    public int speed;
    public int damage;
    public float moneyIncrease;
    public float expIncrease;
	#endregion
	
	#region Special
	public Special thisSpecial;
	
	#endregion
	
    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void Update ()
    {
	
    }
}
