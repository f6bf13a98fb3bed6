/*
 * A monkey state that picks one of two Animator states at random and crossfades to it. It finishes
 * when OnWayOneFinish or OnWayTwoFinish runs and raises OnStateFinish. EnterState is installed in
 * Start, not Awake.
 */
using System;
using System.Collections;
using UnityEngine;

public class MonkeyStateOne : AnimalState
{
    private Animator activityAnimation;

    void Start()
    {
        activityAnimation = GetComponent<Animator>();
        EnterState = StartEnter;
    }

    private IEnumerator StartEnter()
    {
        StartCoroutine(ChooseWay());
        yield return null;
    }

    private IEnumerator ChooseWay()
    {
        // The integer Range excludes 2, so this gives 0 or 1. 1 selects wayone and 0 selects
        // waytwo.
        int wayID = UnityEngine.Random.Range(0, 2);

        if (wayID == 1)
        {
            StartCoroutine(SkateWayOne());
        }
        else
        {
            StartCoroutine(SkateWayTwo());
        }
        yield return null;
    }

    //triggered when monkey skate along the rail
    private void OnWayOneFinish()
    {
        Debug.Log("Wayone Finish !!");
        FinishState();
    }

    //triggered when monkey do the tricks on the ramp
    private void OnWayTwoFinish()
    {
        Debug.Log("Way two Finish!!");
        FinishState();
    }

    private void FinishState()
    {
        // Skipped when nothing is subscribed.
        if (OnStateFinish != null)
            OnStateFinish(this);
    }

    private IEnumerator SkateWayOne()
    {
        activityAnimation.CrossFade("wayone", 0.2f);
        yield return null;
    }

    private IEnumerator SkateWayTwo()
    {
        activityAnimation.CrossFade("waytwo", 0.2f);
        yield return null;
    }
}
