using UnityEngine;

/// <summary>
/// Tags a UI image with the toy it shows.
/// </summary>
public class Toy : MonoBehaviour {

    /// <summary>
    /// -1 means no toy is assigned; otherwise this is an index into allToys.
    /// </summary>
    public int id = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
