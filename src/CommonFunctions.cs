/*
 * Wraps enabling and disabling of behaviours and 2D colliders in public methods, so they can be
 * called by reference to this component. Start and Update do nothing.
 */
using UnityEngine;

public class CommonFunctions : MonoBehaviour {

	public CommonFunctions(){

	}

    public void EnableComponent(MonoBehaviour comp){
        comp.enabled = true;
    }

    public void DisableComponent(MonoBehaviour comp){
        comp.enabled = false;
    }

    public void Enable2DCollider(Collider2D collider){
        collider.enabled = true;
    }

    public void Disable2DCollider(Collider2D collider){
        collider.enabled = false;
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
