/*
 * Clamps local x into from..to every frame, keeping y and z; with from -100 and to 100, x -150
 * becomes -100.
 */
using System;
using UnityEngine;

public class PositionRestriction : MonoBehaviour
{

    public float from;
    public float to;

    event EventHandler updateEvent = (a, b) => { };

    void Start()
    {
        updateEvent += RestrictionHandler;
    }

    void RestrictionHandler(object sender, EventArgs e)
    {
        if (transform.localPosition.x < from)
        {
            transform.localPosition = new Vector3(from, transform.localPosition.y, transform.localPosition.z);
        }
        // If from exceeds to, both checks can apply and x ends at to.
        if(transform.localPosition.x>to)
        {
            transform.localPosition = new Vector3(to, transform.localPosition.y, transform.localPosition.z);
        }
    }

    void Update()
    {
        updateEvent(this,null);
    }
}
