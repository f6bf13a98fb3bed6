/*
 * A hippo state that queues three brick-placing clips as one sequence and polls each frame until
 * it stops running. Then it stops waving and looking at the panda and reports the state finished.
 * TakeBrick and PlaceBrick move bricks from the bricks array to the hippo's hand and into place.
 * They share currentBrick and currentBrickIndex.
 */
using UnityEngine;
using System.Collections;

public class HippoStateLayBricks : HippoAnimalState
{
    public Transform hippoHand;
    public HippoHouseBrick[] bricks;

    private int currentBrickIndex;
    private HippoHouseBrick currentBrick;

    void Awake()
    {
        base.Awake();
        
        EnterState = LayBricks;
    }

    public override void InterruptState()
    {
        base.InterruptState();
        // Interrupting puts every brick back, so no brick is left held or half-placed.
        ResetBricks();
    }

    /// <summary>
    /// Bricks are reset, the index zeroed and the held brick cleared on every entry, so a rerun
    /// starts from the first brick.
    /// </summary>
    IEnumerator LayBricks()
    {
        canWave = false;
        currentBrickIndex = 0;
        currentBrick = null;
        ResetBricks();

        hippoModelAnimationSequence.AddOnceAnimation("placeBrick_loop_01", "OnPlaceBrickFinished");
        hippoModelAnimationSequence.AddOnceAnimation("placeBrick_loop_02", "OnPlaceBrickFinished");
        hippoModelAnimationSequence.AddOnceAnimation("placeBrick_loop_03", "OnPlaceBrickFinished");
        hippoModelAnimationSequence.PlaySequence();

        // Polls isRunning once per frame rather than waiting on a coroutine.
        while (hippoModelAnimationSequence.isRunning)
            yield return null;

        StopWaveAtPanda();
        hasWaved = false;

        StopLookAtPanda();

        SendStateFinishEvent();
    }

    void TakeBrick()
    {
        // Bricks are taken in array order. Each call advances the index, so calls beyond
        // bricks.Length since the last reset would go past the end of the array.
        currentBrick = bricks[currentBrickIndex];
        currentBrickIndex++;
        currentBrick.AttachTo(hippoHand);
    }

    void PlaceBrick()
    {
        // Does nothing until TakeBrick has run at least once in this entry.
        if(currentBrick != null)
            currentBrick.Place();
    }

    void ResetBricks()
    {
        foreach(HippoHouseBrick brick in bricks)
        {
            brick.Reset();
        }
    }
}
