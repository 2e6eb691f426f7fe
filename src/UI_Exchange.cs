/*
 * Redemption code dialog: Confirm passes the text of the child "InputField" to
 * IapManager.UseRedemptionCode without closing, and Quit destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Exchange : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void QuitBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }

    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        var str = transform.Find("InputField").GetComponent<InputField>().text;
        IapManager.instance.UseRedemptionCode(str);
    }
}
