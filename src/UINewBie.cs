/*
 * Runs the newcomer tutorial as a step machine in Update, reading the bike's steering and
 * acceleration. Step 0 waits for 3 seconds of steering beyond ±0.3, step 1 for 3 seconds of
 * positive accel, and step 2 for 3 seconds of negative accel; each step also moves on after 4
 * seconds without that input. Finishing step 2 clears PlayerData.newBie and calls onEnd.
 * PlayAnimation is a coroutine that shows the same hints on a timer and also ends the tutorial.
 */
using UnityEngine;
using System.Collections;

public class UINewBie : MonoBehaviour
{
    public System.Action onEnd;
    public AnimationTools animationTools;
    public GameObject txtTiltGO;
    public GameObject imageTiltGO;
    public GameObject rightGO;
    public GameObject leftGO;
    public GameObject rightRound;
    public GameObject leftRound;
    public GameObject blackMask;

    /// <summary>
    /// Seconds of matching input in the current step; they need not be continuous, so 1.5 s, a
    /// pause, then 1.5 s reaches 3.
    /// </summary>
    private float _detectTiltTime;
    private int _step = 0;
    /// <summary>
    /// Seconds spent in the current step, used to move on after 4 s without input.
    /// </summary>
    private float _runTime;

    public float waitTime = 1.0f;
    // Use this for initialization
    void Start()
    {
		Umeng.Analytics.Event( "NewBie", "First" );
    }

    /// <summary>
    /// With the default waitTime of 1 s the waits add up to 1+2+1+2+2 = 8 s before the object is
    /// deactivated.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(waitTime);
        rightRound.SetActive(true);
        animationTools.Trigger("Step3");
        yield return new WaitForSeconds(waitTime * 2);
        rightGO.SetActive(true);
        rightRound.SetActive(false);
        yield return new WaitForSeconds(waitTime);
        leftRound.SetActive(true);
        animationTools.Trigger("Step4");
        yield return new WaitForSeconds(waitTime * 2);
        leftGO.SetActive(true);
        leftRound.SetActive(false);
        yield return new WaitForSeconds(waitTime * 2);
        this.gameObject.SetActive(false);
        PlayerData.instance.newBie = false;
        if (onEnd != null)
        {
            onEnd();
        }
    }
    // Update is called once per frame
    void Update()
    {
        _runTime += Time.deltaTime;
        if (_step == 0)
        {
            float val = BikeControlEx.instance.steerAmount;
            // Sets the move speed to 5 on every frame of step 0.
            BikeControlEx.instance.moveSpeed = 5;

            if (val <= -0.3f || val >= 0.3f)
            {
                _detectTiltTime += Time.deltaTime;
            }

            if (_detectTiltTime >= 3 || _runTime >= 4)
            {
                _runTime = 0;
                _detectTiltTime = 0;
                _step = 1;
                animationTools.Trigger("Step3");
                rightGO.SetActive(true);
                txtTiltGO.SetActive(false);
                imageTiltGO.SetActive(false);
            }
        }

        float accel = BikeControlEx.instance.accel;
        // Plain if rather than else: when step 0 finishes it sets _step to 1, and this branch runs
        // in the same frame with the timers already reset.
        if (_step == 1)
        {
            if (accel > 0)
            {
                _detectTiltTime += Time.deltaTime;
            }

            if (_detectTiltTime >= 3 || _runTime >= 4)
            {
                _step = 2;
				Umeng.Analytics.Event( "NewBie", "Second" );
                animationTools.Trigger("Step4");
                rightGO.SetActive(false);
                leftGO.SetActive(true);
                _detectTiltTime = 0;
                _runTime = 0;
            }
        }
        else if (_step == 2)
        {
            if (accel < 0)
            {
                _detectTiltTime += Time.deltaTime;
            }

            if (_detectTiltTime >= 3 || _runTime >= 4)
            {
				Umeng.Analytics.Event( "NewBie", "Third" );
                // Step 3 has no branch, so after this only the key checks run, and the object
                // stays active, unlike the end of PlayAnimation.
                _step = 3;
                leftGO.SetActive(false);
                blackMask.SetActive(false);

                PlayerData.instance.newBie = false;
                if (onEnd != null)
                {
                    onEnd();
                }
            }
        }

        // Moves to step 1 like the timed path, but _runTime and _detectTiltTime are not reset, so
        // time counted in step 0 carries into step 1.
        if (_step == 0 && Input.GetKeyDown(KeyCode.Z))
        {
            _step = 1;
            animationTools.Trigger("Step3");
            rightGO.SetActive(true);
            txtTiltGO.SetActive(false);
            imageTiltGO.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
        }
    }

    public void OnClickForward()
    {
    }

    public void OnClickBack()
    {
    }
}
