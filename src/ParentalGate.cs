/*
 * Asks a times-table question and reports the outcome through two callbacks that the opener
 * assigns; a callback that isn't set is skipped.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 家长验证：回答两个一位数的乘积
/// </summary>
public class ParentalGate : MonoBehaviour
{
    public UnityAction onParentAgree;
    public UnityAction onParentNotAgree;

    private int answer;

    void Start()
    {
        // Random.Range with ints excludes the upper bound, so both factors run from 2 to 9 and the
        // answer from 4 to 81.
        int num1 = Random.Range(2, 10);
        int num2 = Random.Range(2, 10);
        answer = num1 * num2;
        transform.Find("txt_question").GetComponent<Text>().text = num1 + " × " + num2 + " = ?";
    }

    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        var str = transform.Find("InputField").GetComponent<InputField>().text;
        int input;
        // Blank or non-numeric input fails TryParse and counts as a wrong answer, the same as
        // closing the gate.
        if (int.TryParse(str, out input) && input == answer)
        {
            if (onParentAgree != null)
                onParentAgree();
        }
        else
        {
            if (onParentNotAgree != null)
                onParentNotAgree();
        }
    }

    public void CloseBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        if (onParentNotAgree != null)
            onParentNotAgree();
    }
}
