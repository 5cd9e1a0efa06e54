using System;
using UnityEngine;

/// <summary>
/// The player's bike: throttle and steering from the input axes, speed up to the vehicle's Speed
/// attribute (km/h), gaining its Accel attribute / 10 in m/s each second.
/// </summary>
public class BikeControlEx : MonoBehaviour
{
    public static BikeControlEx instance;

    public Transform cameraTrans;
    public float speedKmh;
    public float posZ;
    public bool crash;
    public float steerAmount;
    public float accel;
    public float moveSpeed;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        steerAmount = Input.GetAxis("Horizontal");
        accel = Input.GetAxis("Vertical");
        if (GameStateManager.state == GameState.Running)
        {
            VehicleInfo v = PlayerData.instance.GetBoughtVehicle(PlayerData.instance.curUseVehicle);
            float top = v.attr[(int)VehicleAttr.Speed] / 3.6f;
            moveSpeed = Math.Clamp(moveSpeed + accel * v.attr[(int)VehicleAttr.Accel] / 10f * Time.deltaTime, 0, top);
            posZ += moveSpeed * Time.deltaTime;
            Vector3 pos = transform.position;
            transform.position = new Vector3(pos.x + steerAmount * Time.deltaTime, pos.y, posZ);
        }
        speedKmh = moveSpeed * 3.6f;
    }

    /// <summary>
    /// Back on the middle of the road and racing again; a game-over window still open is closed.
    /// </summary>
    public void Reset()
    {
        crash = false;
        transform.position = new Vector3(0, 0, posZ);
        GameStateManager.state = GameState.Running;
        UIManager.instance.hud.Close();
    }

    /// <summary>
    /// Puts the following camera back behind the bike.
    /// </summary>
    public void ResetCamera()
    {
        cameraTrans.localPosition = new Vector3(0, 2, -5);
    }
}
