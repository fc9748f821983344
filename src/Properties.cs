using UnityEngine;

/// <summary>
/// Per-character movement and scale settings. The two hidden fields are derived in Start.
/// </summary>
public class Properties : MonoBehaviour {
    public int weight;
    //Defining how quickly the Player will move unhindered
    public float speed;
    public float slowSpeed;
    public float poweredUpSpeed;
    //Defining how high the Player will jump with a single jump button press
    public float jumpHeight;
    //Defining how high the Player will jump with two jump button presses
    public float doubleJumpHeight;
    public int currentBombs;
    //Defining the maximum scale of a player to begin shrinking when powerup is not used
    public float scaleFactorMovingWithoutBombs;
    //Defining the maximum scale of the Player to begin shrinking when powerup is used
    public float scaleFactorWhenPowerUpReady;
    //Defining the scale point at which a player can begin activating a powerup
    [HideInInspector]
    public float shrinkWhenScaleIs;
    //Defining the scale multiplier applied when a player is shrunk by an enemy or by using a powerup
    [HideInInspector]
    public float scaleFactorOnBombHit;
    //Defining how many times a player can be hit by a Missile until the player shrinks.
    public int bombsHitBeforePlayerShrinks = 8;

    void Start()
    {
        // The shrink threshold is half the power-up scale. Each hit removes an equal share of it.
        // For example, a power-up scale of 4 gives a threshold of 2, and 8 hits gives 0.25 per
        // hit. A bombsHitBeforePlayerShrinks of 0 gives infinity.
        shrinkWhenScaleIs = scaleFactorWhenPowerUpReady / 2f;
        scaleFactorOnBombHit = shrinkWhenScaleIs / (bombsHitBeforePlayerShrinks);
    }
    void Update()
    {

    }
}
