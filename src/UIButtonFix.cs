using UnityEngine;

public class UIButtonFix : MonoBehaviour {

    MoveButton target;
    
	// Use this for initialization
	void Start () {
        this.target = GetComponent<MoveButton>();
        // Without a destination the sprite is made fully transparent but stays enabled.
        if (target.destination == null)
            GetComponent<UISprite>().color = new Color(1, 1, 1, 0);

    }
	
	// Update is called once per frame
	void Update ()
    {
      
        
    }
}
