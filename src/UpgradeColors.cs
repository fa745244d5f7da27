/*
 * Sets the colour of the assigned material once, at Start. The colour follows
 * GameManager.selectedbike, and a currentcolor of 1 to 5 then overrides it.
 */
using UnityEngine;

public class UpgradeColors : MonoBehaviour {
    public static UpgradeColors obj;
	public Material mat;
	public Color col1,col2,col3,col4,col5;
    /// <summary>
    /// -1, or any value below 1, means no override; values above 5 also keep the bike's colour.
    /// </summary>
    public int currentcolor=-1;
	// Use this for initialization
    void Awake()
    {
        // Static handle to the latest instance, set in Awake ahead of this object's Start.
        obj = this;
    }
	void Start () {
        
        // A selectedbike outside 1 to 5 leaves the material's colour untouched.
        if (GameManager.selectedbike == 1)    
        {
            mat.color = col1;
        }
        else if (GameManager.selectedbike == 2)
        { mat.color = col2; 
        }
        else if (GameManager.selectedbike == 3)
        { mat.color = col3; }
        else if (GameManager.selectedbike == 4)
        { mat.color = col4; }
        else if (GameManager.selectedbike == 5)
        { mat.color = col5; }

        if (currentcolor > 0)
        {
            if (currentcolor == 1)
            {
                mat.color = col1;
            }
            if (currentcolor == 2)
            {
                mat.color = col2;
            }
            if (currentcolor == 3)
            {
                mat.color = col3;
            }
            if (currentcolor == 4)
            {
                mat.color = col4;
            }
            if (currentcolor == 5)
            {
                mat.color = col5;
            }
            
        }

	}
	

}
