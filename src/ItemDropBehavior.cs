using UnityEngine;

//Attach this script to any droppable object.
//On enable it rises from its position, then bobs up and down in place.

public class ItemDropBehavior : MonoBehaviour
{
    /// <summary>
    /// RISING lerps from the start height to the target; STATIC bobs between target minus and plus
    /// bobOffset.
    /// </summary>
    private enum CurrentState { RISING, STATIC }
    private float yOffsetMax = 0.75f; //maximum Y-axis offset relative to original position
    private float riseTime = 0.3f; //time taken to reach full distance from original position

    private float bobOffset = 0.05f; //up and down "floating" offset relative to target position from rising state
    private float bobTime = 1f; //time taken to make a complete "up and down" motion

    private float riseTimer;
    private float bobTimer;
    private float yOrigPos; //original object position
    private float yTargetPos; //target position (reached after rising)
    private float yMaxValue; //maximum Y value (target pos + offset)
    private float yMinValue; //minimum Y value (target pos - offset)
    private int moveDirection; // 1 == up, -1 == down
    private CurrentState currState;

    /// <summary>
    /// Heights are taken again on every enable, so a pooled item rises from wherever it was
    /// respawned.
    /// </summary>
    private void OnEnable() //In case this is a poolable object
    {
        yOrigPos = transform.position.y;
        yTargetPos = transform.position.y + yOffsetMax;
        yMaxValue = yTargetPos + bobOffset;
        yMinValue = yTargetPos - bobOffset;
        currState = CurrentState.RISING;
    }

    private void OnDisable()
    {
        //Reset vars
        moveDirection = 0;
        currState = CurrentState.STATIC;
        riseTimer = 0;
        bobTimer = 0;
    }

    private void Update()
    {
        if (gameObject.activeSelf)
        {
            switch (currState)
            {
                case CurrentState.RISING:
                    riseTimer += Time.deltaTime;
                    // The lerp factor is clamped at 1, so overshooting riseTime in one frame still
                    // stops exactly at the target; for example, 0.2 seconds in gives 0.2/0.3 of
                    // the 0.75 rise.
                    float currentRisePos = Mathf.Lerp(yOrigPos, yTargetPos, riseTimer / riseTime);
                    transform.position = new Vector3(transform.position.x, currentRisePos, transform.position.z);
                    if (riseTimer >= riseTime) //Rise time is done, swap modes
                    {
                        currState = CurrentState.STATIC;
                        moveDirection = 1; //First move will be up
                        riseTimer = 0; //Reset the rise time counter
                    }
                    break;
                case CurrentState.STATIC:
                    //Move up and down
                    if (moveDirection > 0) //going up, halt at upper part of the range and start going down
                    {
                        bobTimer += Time.deltaTime;
                        // Each bob leg starts at the opposite end of the range, so the first up
                        // move jumps from the target down to target minus 0.05.
                        float currentBobPos = Mathf.Lerp(yMinValue, yMaxValue, bobTimer / bobTime);
                        transform.position = new Vector3(transform.position.x, currentBobPos, transform.position.z);
                        if (bobTimer >= bobTime) //Time is up, move down
                        { 
                            moveDirection = -1;
                            bobTimer = 0;
                        }
                    }
                    else if (moveDirection < 0) //going down, halt at lower part of the range and start going up
                    {
                        bobTimer += Time.deltaTime;
                        float currentBobPos = Mathf.Lerp(yMaxValue, yMinValue, bobTimer / bobTime);
                        transform.position = new Vector3(transform.position.x, currentBobPos, transform.position.z);
                        if (bobTimer >= bobTime) //Time is up, move up
                        {
                            moveDirection = 1;
                            bobTimer = 0;
                        }
                    }
                    break;
            }
        }
    }
}
