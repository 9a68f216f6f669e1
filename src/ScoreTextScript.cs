/*
 * Shows the static coinAmount, shared by all instances, in the attached Text, rewritten every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTextScript : MonoBehaviour
{
    private Text text;
    public static int coinAmount = 0;

    private void Start()
    {
        text = GetComponent<Text>();
    }
    private void Update()
    {
        text.text = coinAmount.ToString();
    }
}
