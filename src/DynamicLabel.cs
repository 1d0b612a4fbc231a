/*
 * Animates numbers on UILabels in two independent ways: Update counts label from a start value to
 * a target over destTime after SetValue, and StartLabelSubtraction steps another label down to a
 * goal in ten timed coroutine steps.
 */
using UnityEngine;
using System.Collections;

public class DynamicLabel : MonoBehaviour
{
    public UILabel label;
    private UILabel subtractLabel;
    private long substractStart;
    private long substractEnd;
    private float totalTime = 0.5f;
    private float subtractNum = 10f;
    private float destTime = 0.4f;
    private float perDelay;
    private long perGap;

    [HideInInspector]
    public long currentValue;
    private long startValue;
    private long targetValue;
    [HideInInspector]
    public float currentTime;
    bool isPlay;
    void Update()
    {
        if (isPlay)
        {
            // Mathf.Lerp clamps the fraction to 0..1; the text is set before time advances, so the
            // first frame shows the start value.
            currentValue = (long)Mathf.Lerp(startValue, targetValue, currentTime / destTime);
            label.text = UtilString.CommaFormat(currentValue.ToString());
            currentTime += Time.deltaTime;
            if (currentTime >= destTime)
            {
                SetUpdateAnimationValue(targetValue);
                isPlay = false;
            }
        }
    }

    public float GetDestTime()
    {
        return destTime;
    }

    public void Stop()
    {
        isPlay = false;
    }

    public void SetValue(long start, long end, float time = 0.5f)
    {
        // Only a start of 0 is used as given; any other start is replaced by currentValue, so
        // SetValue(5, 100) while showing 40 animates 40 to 100.
        if (start == 0)
        {
            startValue = start;
        }
        else
        {
            startValue = currentValue;
        }
        targetValue = end;
        destTime = time;
        currentTime = 0;
        isPlay = true;
    }

    public void SetUpdateAnimationValue(long value)
    {
        isPlay = false;
        currentValue = value;
        label.text = UtilString.CommaFormat(value.ToString());
    }

    public void StartLabelSubtraction(UILabel label, long orgin, long goal)
    {
        subtractLabel = label;
        substractStart = orgin;
        substractEnd = goal;
        perDelay  = totalTime / subtractNum;
        // Ten steps 0.05 s apart; the step is a tenth of the gap, at least 1. Going from 125 to
        // 100 steps by 2 and reaches 99, so the final branch writes 100.
        perGap = (orgin - goal) / (long)subtractNum;
        if (perGap < 1) perGap = 1;
        StartCoroutine(SubtractValue());
    }

    IEnumerator SubtractValue()
    {
        if (substractStart > substractEnd)
        {
            yield return new WaitForSeconds(perDelay);
            substractStart = substractStart - perGap;
            subtractLabel.text = substractStart.ToString();
            StartCoroutine(SubtractValue());
        }
        else if (substractStart <= substractEnd)
        {
            subtractLabel.text = substractEnd.ToString();
            yield break;
        }
    }
}
