/*
 * Sets an analog clock's hands to the device's local time once a minute.
 */
using System.Collections;
using UnityEngine;

public class IntroClock : MonoBehaviour {
    [SerializeField]
    Transform hourHand;

    [SerializeField]
    Transform minuteHand;

    void Start() {
        StartCoroutine(UpdateClock());
    }

    IEnumerator UpdateClock() {
        while (true) {
            var hour = System.DateTime.Now.Hour % 12;
            var minute = System.DateTime.Now.Minute;

            // Angles count down from 360 so the hands turn opposite to positive z rotation. At
            // 3:30 the hour hand sits at 360 - 3.5/12*360 = 255, and the minute hand at 180.
            var hourAngle = 360 - ((hour + minute / 60f) / 12 * 360);

            var minuteAnlge = 360 - (minute / 60f * 360);

            hourHand.localEulerAngles = new Vector3(0, 0, hourAngle);
            minuteHand.localEulerAngles = new Vector3(0, 0, minuteAnlge);

            yield return new WaitForSeconds(60);
        }
    }
}
