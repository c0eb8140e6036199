/*
 * Plays power-up effects at the table in two ways. PlayTableAnim spawns one copy of the chosen
 * power-up prefab at the sender's seat for each targeted player and sends each copy flying to that
 * player's target point. PlayAnim runs a tk2d clip that a clip event slows to almost still for
 * four seconds. The tomatoes clip also blocks card input, which is restored when that pause ends.
 */
using System.Collections;
using System.Collections.Generic;
using Tarneeb.ActionPhase.UI;
using Tarneeb.Constant;
using Tarneeb.Enums;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
    public class PowerUpAnimController : MonoBehaviour
    {
        [SerializeField]
        private tk2dSpriteAnimator Anim;

        /// <summary>
        /// Start maps element i to (PowerUp)i, so the Inspector order must follow the enum order.
        /// </summary>
        [SerializeField]
        private GameObject[] PowerUpObj;

        /// <summary>
        /// Players, PlayersTarget and PlayersSend are read by the same seat index.
        /// </summary>
        [SerializeField]
        private Player[] Players;

        [SerializeField]
        private Transform[] PlayersTarget;

        [SerializeField]
        private Transform[] PlayersSend;


        private string AnimName;
        private float OldFps;
        private bool OldCardState;
        private Transform CurrentSender;

        private IDictionary<PowerUp, GameObject> AllPowerUp = new Dictionary<PowerUp, GameObject>();

        private IList<Transform> CurrentTarget = new List<Transform>();

        void Start()
        {
            AllPowerUp.Clear();
            for (int i = 0; i < PowerUpObj.Length; i++)
            {
                AllPowerUp.Add((PowerUp)i, PowerUpObj[i]);
            }
        }

        public void PlayTableAnim(string pwId, string senderid, IList<string> Target)
        {
            CurrentTarget.Clear();
            PowerUp enumPw = EnumHelper.GetEnumFromString<PowerUp>(pwId);
            for (int i = 0; i < Players.Length; i++)
            {
                // The sender is never added as a target even if its id is in Target; without a
                // matching sender, CurrentSender keeps its earlier value.
                if (Players[i].GetId() == senderid)
                {
                    CurrentSender = PlayersSend[i];
                }
                else
                {
                    if (Target.Contains(Players[i].GetId()))
                    {
                        CurrentTarget.Add(PlayersTarget[i]);
                    }
                }
            }

            // One copy is spawned per target, each parented at the sender point with zero local
            // position so it starts at the sender's seat.
            for (int i = 0; i < CurrentTarget.Count; i++)
            {
                var obj = Instantiate(AllPowerUp[enumPw]);
                obj.transform.parent = CurrentSender;
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<Animations.PwItemAnim>().PushMe(CurrentTarget[i]);
            }
        }

        public void PlayAnim(string animName)
        {
            // Handlers are removed in AnimEnd; a second call before completion drops the first
            // ones, so each is added once.
            bool tomatoesRunning = Anim.gameObject.activeSelf && AnimName == Const.Tk2dAnimTomatoes;
            Anim.AnimationCompleted -= AnimEnd;
            Anim.AnimationEventTriggered -= SlowAnim;
            Anim.AnimationCompleted += AnimEnd;
            Anim.AnimationEventTriggered += SlowAnim;
            Anim.gameObject.SetActive(true);
            Anim.Play(animName);
            OldFps = 0;
            AnimName = animName;
            // The tomatoes animation blocks card input until StopClipTimer restores the previous
            // Block value, which a tomatoes run still playing has already saved.
            if (animName == Const.Tk2dAnimTomatoes)
            {
                if (!tomatoesRunning) { OldCardState = Card.Block; }
                Card.Block = true;
            }
        }

        void AnimEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            Anim.AnimationCompleted -= AnimEnd;
            Anim.AnimationEventTriggered -= SlowAnim;
            // Deactivating the object is what PlayAnim checks to tell whether a tomatoes run is
            // still playing.
            Anim.gameObject.SetActive(false);
        }

        void SlowAnim(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int id)
        {
            // A clip event nearly freezes playback at 0.1 frames per second; StopClipTimer
            // restores the saved rate after four seconds.
            OldFps = Anim.ClipFps;
            Anim.ClipFps = .1f;
            StartCoroutine(StopClipTimer());
        }

        IEnumerator StopClipTimer()
        {
            yield return new WaitForSeconds(4);
            // Block is restored only while tomatoes is the last clip started.
            if (AnimName == Const.Tk2dAnimTomatoes)
            {
                Card.Block = OldCardState;
            }
            Anim.ClipFps = OldFps;
        }

    }
}
