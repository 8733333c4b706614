/*
 * While _IN_ACITON is set and a Rigidbody is present, each physics step drives the object from the
 * VerticalC and HorizontalC axes: acceleration along -up scaled by Speed, a world yaw of twice the
 * axis in degrees (axis 1 gives 2 degrees per step), and for the two air types an extra upward
 * Speed whenever VerticalC is nonzero, backwards included.
 */
using UnityEngine;

public class _Functions_Engine : MonoBehaviour
{
    public enum _Type_ { AirplaneController, HelicopterController, LandController, SeaController }
    public _Type_ FunctionType;
    public float Speed;
    public bool _IN_ACITON;

    void FixedUpdate()
    {
        if (_IN_ACITON && GetComponent<Rigidbody>())
        {
            Rigidbody _Body = GetComponent<Rigidbody>();
            //Toys stand turned -90 on X (as the loader leaves them), so their front is -up
            _Body.AddForce(-transform.up * Input.GetAxis("VerticalC") * Speed, ForceMode.Acceleration);
            transform.Rotate(0, Input.GetAxis("HorizontalC") * 2, 0, Space.World);

            if ((FunctionType == _Type_.AirplaneController || FunctionType == _Type_.HelicopterController) && Input.GetAxis("VerticalC") != 0)
            {
                _Body.AddForce(Vector3.up * Speed, ForceMode.Acceleration);
            }
        }
    }
}
