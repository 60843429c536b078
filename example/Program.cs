// The host's part: builds a small scene from the game's classes, runs the engine loop and prints what changes.
using System;
using Probinsyano2;
using UnityEngine;

static class Program
{
    static void Main()
    {
        EngineHost.Reset();

        // A dropped item rises from the ground, then bobs in place.
        var drop = new GameObject("Drop").AddComponent<ItemDropBehavior>();
        // A destructible prop with two hidden pieces and its animator.
        var prop = new GameObject("Crate");
        var pieces = new[] { new GameObject("PieceA"), new GameObject("PieceB") };
        foreach (GameObject piece in pieces) { piece.transform.SetParent(prop.transform); piece.SetActive(false); }
        var destructible = prop.AddComponent<DestructibleEffect>();
        destructible.myAnimator = prop.AddComponent<Animator>();
        destructible.destructibleElements = pieces;
        destructible.destroyAnimTriggers = new[] { "Break" };
        // The back button pauses the game.
        var pause = new GameObject("Pause").AddComponent<TimeScaleHandler>();
        pause.gameObject.AddComponent<BackButtonListener>().OnBackButtonPressed.AddListener(pause.SetTimeScaleTo0);

        for (int frame = 1; frame <= 12; frame++)
        {
            if (frame == 6) { destructible.PlayDestructible(); Console.WriteLine("crate shot: pieces shown " + pieces[0].activeSelf + ", trigger Break " + destructible.myAnimator.GetBool("Break")); }
            if (frame == 10) EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Step(0.05f);
            Console.WriteLine("frame " + frame + ": time " + Time.time.ToString("0.00") + ", drop height " + drop.transform.position.y.ToString("0.000") + ", time scale " + Time.timeScale);
        }
    }
}
