/*
 * Spins its object by speed degrees each frame about one chosen local axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public enum Axis {X_axis, Y_axis, Z_axis};
    public Axis axis;
    public float speed;
   
	void Start () 
    {
    }
	
	void Update () 
    {
        if (axis.Equals(Axis.X_axis))
        {
            // There is no deltaTime scaling, so speed 2 at 60 frames per second turns 120 degrees
            // per second.
            transform.Rotate(new Vector3(speed, 0, 0));
        }
        else if (axis.Equals(Axis.Y_axis))
        {
            transform.Rotate(new Vector3(0, speed, 0));
        }
        else if(axis.Equals(Axis.Z_axis))
        {
            transform.Rotate(new Vector3(0, 0, speed));
        }
	}
}
