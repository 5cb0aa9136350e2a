/*
 * Plays the story outro as serialized StoryState classes nested in StoryOutroView. ShowMap hides
 * the map's buttons, avatar and most children. It then scrolls the map up while the spider hops
 * across the first level dots, storing the start and end offsets on the view. SadBees and
 * BeesOutsideHive play animation, sounds and white or black front-fill fades. ScrollBack scrolls
 * from endMapOffset back to startMapOffset, so it depends on ShowMap having set them. It then
 * restores what ShowMap hid, grows the avatar and buttons, and closes the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region LEVEL MAP

public partial class StoryOutroView
{
    [Serializable]
    public class ShowMap : StoryState
    {
        public StoryOutroView view;
        public Transform spiderTransform;
        public float jumpHeight = 50f;

        MainMapButtonsView mapButtonsView;
        MainMapView mainMapView;

        public AnimationCurve movementCurve;
        public SkeletonAnimation spider;
        public float jumpDuration;
        /// <summary>
        /// Each later hop is shorter by this much: with jumpDuration 20 and 10 dots, hop 0 lasts
        /// 2.0 s and hop 8 lasts 2.0 - 0.2 * 8 = 0.4 s.
        /// </summary>
        public float jumpDurationOffset = 0.2f;
        /// <summary>
        /// N dots give N - 1 hops, from dot 0 to dot N - 1, so the map's dot position list needs at
        /// least N entries.
        /// </summary>
        public int numberOfDotsToJumpBetween = 10;
        public float scrollWait;
        public float scrollUpDuration;
        public float scrollDownDuration;
        public float distanceToScroll;
        public AnimationCurve scrollUpCurve;
        public AnimationCurve scrollDownCurve;

        SpawnPool spawnPool;
        Camera mapViewCamera;

        /// <summary>
        /// Every child of the map except the Scroll Panel is deactivated here; ScrollBack.Exit
        /// reactivates them.
        /// </summary>
        public override void Enter()
        {
            base.Enter();

            this.mapButtonsView = UIViewManager.Instance.FindView<MainMapButtonsView>();
            this.mapButtonsView.transform.parent.gameObject.SetActive(false);

            this.mainMapView = view.parameters.mainMapView;
            this.mainMapView.mapAvatarController.playerAvatar.gameObject.SetActive(false);
            this.mainMapView.ScrollPanel.SetScroll(new Vector2(0f, 0f));
            this.mainMapView.gameObject.GetComponent<PlayerAvatarMapLocation>().enabled = false;

            foreach (Transform child in this.mainMapView.transform)
            {
                if (child.gameObject != this.mainMapView.ScrollPanel.gameObject)
                {
                    child.gameObject.SetActive(false);
                }
            }

            // Searched with inactive objects included, so the clouds are found and shown even if
            // the loop above just hid them.
            SideCloudController sideClouds = this.mainMapView.GetComponentInChildren<SideCloudController>(true);
            if (sideClouds != null)
                sideClouds.gameObject.SetActive(true);

            // Kept for Update, which walks the pooled map objects every frame.
            spawnPool = this.mainMapView.mapStreamer.SpawnPool;
        }

        public override IEnumerator Logic()
        {
            Vector2 aspectOffset = new Vector2(0f, 0f);
            // In landscape the offsets move 340 units lower; the end offset subtracts it twice.
            // With scroll offset (0,0) and distanceToScroll 1000, start is (0,-340) and end is
            // (0,-340) + (0,-1000) - (0,340) = (0,-1680).
            if(UIViewManager.Instance.CurrentScreenWidth > UIViewManager.Instance.CurrentScreenHeight)
            {
                aspectOffset = aspectOffset + new Vector2(0, 340);
            }

            this.view.startMapOffset = this.mainMapView.ScrollPanel.actualScrollOffset - aspectOffset;
            this.view.endMapOffset = this.view.startMapOffset + new Vector2(0, -this.distanceToScroll) - aspectOffset;

            ScrollMapView(this.view.startMapOffset, this.mainMapView);

            // Lines the outro view's parent up with the map's parent so the spider and dots share
            // a position.
            this.view.transform.parent.localPosition = this.mainMapView.transform.parent.localPosition;
            

            // The spider's parent is unparented, so later moves of the view hierarchy no longer
            // carry the spider.
            spiderTransform.parent.parent = null;

            // Puts the spider on the map's layer, so a camera that draws the map by layer draws it
            // too.
            spiderTransform.gameObject.SetLayerRecursively(this.mainMapView.gameObject.layer);

            Vector2 startPosition = this.mainMapView.ScrollPanel.ScrollRoot.TransformPoint(new Vector2(this.view.GetElementSize().x * 0.5f, 100f));

            yield return null;
            yield return null;
            yield return null;

            // Two branches run side by side: one clears the front fill, waits scrollWait, scrolls
            // from start to end offset along scrollUpCurve and fills the front again; the other
            // hops the spider.
            yield return FiberHelper.RunParallel(
                FiberHelper.RunSerial(
                    UIViewManager.Instance.FadeCameraFrontFill(0f, 0f, 0),

                     FiberHelper.Wait(this.scrollWait),

                    FiberAnimation.Animate(this.scrollUpDuration, this.scrollUpCurve,
                    t =>
                    {
                        ScrollMapView(Vector2.Lerp(view.startMapOffset, view.endMapOffset, t), this.mainMapView);
                    },
                    ignoreTimeScale: false)
                    ,
                    UIViewManager.Instance.FadeCameraFrontFill(1f, 0f, 0)
                )
                ,
                JumpSpider(this.jumpDuration, startPosition)
            );

            this.mapButtonsView.gameObject.SetActive(false);

            // ScrollBack turns this camera back on before it scrolls.
            this.view.MapViewCamera(this.mainMapView).enabled = false;
        }

        /// <summary>
        /// Each frame, level dots show only while no higher than the spider plus 5 units, so they
        /// appear as it climbs; pooled objects that are not dots stay hidden.
        /// </summary>
        public override void Update()
        {
            foreach (Transform trans in spawnPool)
            {
                LevelDot dot = trans.gameObject.GetComponent<LevelDot>();
                if (dot != null)
                {
                    dot.gameObject.SetActive(dot.transform.position.y <= this.spiderTransform.position.y + 5f);
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hop i lasts duration / numberOfDotsToJumpBetween - jumpDurationOffset * i, and hops run
        /// one after another between the dot positions, mapped to world space through the scroll
        /// root.
        /// </summary>
        IEnumerator JumpSpider(float duration, Vector2 startPosition)
        {
            MapSettings mapSettings = this.mainMapView.mapStreamer.mapIdentifier.MapSettings;
            List<Vector2> positions = mapSettings.MapViewSetup.dotPositions;
            Transform dotsParent = this.mainMapView.ScrollPanel.ScrollRoot;

            // Restarts the jump sound sequence so every outro begins from its first jump sound.
            SingletonAsset<SoundDatabase>.Instance.spiderJump.ResetSequential();

            for (int i = 0; i < this.numberOfDotsToJumpBetween - 1; i++)
            {
                Vector3 source = dotsParent.TransformPoint(positions[i]);
                Vector3 dest = dotsParent.TransformPoint(positions[i + 1]);
                yield return JumpSpiderBetweenPoints(source, dest, (duration / this.numberOfDotsToJumpBetween) - (jumpDurationOffset * i));
            }
        }

        /// <summary>
        /// Plays a fixed section of the Jump timeline stretched to duration, moves the spider along
        /// an arc and triggers the jump sound at 11% of the hop.
        /// </summary>
        IEnumerator JumpSpiderBetweenPoints(Vector2 source, Vector2 dest, float duration)
        {
            yield return FiberHelper.RunParallel(
                spider.PlayTimeline("Jump", 0.0666666667f, 0.6333333333f, duration),

                FiberAnimation.Animate(duration, this.movementCurve, t =>
                {
                    var hopPoint = Vector2.Lerp(source, dest, t);
                    // sin(t * pi) is 0 at both ends and 1 at t = 0.5, so with jumpHeight 50 the
                    // arc peaks 50 units above the straight line midway.
                    hopPoint.y += Mathf.Sin(t * Mathf.PI) * jumpHeight;
                    // Only x and y change; the spider keeps its z.
                    var pos = spiderTransform.position;
                    pos.x = hopPoint.x;
                    pos.y = hopPoint.y;
                    spiderTransform.position = pos;
                })
                ,
                FiberHelper.RunDelayed(duration * 0.11f /* timed for spider animation */,
                    () =>
                    {
                        SingletonAsset<SoundDatabase>.Instance.spiderJump.PlaySequential();
                    })
            );
        }
    }
}

#endregion

#region SAD 

public partial class StoryOutroView
{
    [Serializable]
    public class SadBees : StoryState
    {
        public Animation anim;
        public AnimationCurve fadeToWhiteCurve;
        public SoundDefinition music;
        public SoundDefinition music2;
        public SoundDefinition bulbSound;
        public float bulpTiming;
        public float music2Timing;

        public override void Enter()
        {
            base.Enter();

            AudioManager.Instance.SetMusic(music);
        }

        /// <summary>
        /// The clip's length sets how long this state lasts; the bulb sound and second music fire
        /// at their delays inside that time.
        /// </summary>
        public override IEnumerator Logic()
        {
            yield return UIViewManager.Instance.FadeCameraFrontFill(0f, 0f, 0);

            yield return FiberHelper.RunParallel(
                FiberHelper.Wait(anim.clip.length),
                FiberHelper.RunDelayed(bulpTiming, () => { bulbSound.Play(); }),
                FiberHelper.RunDelayed(music2Timing, () => { AudioManager.Instance.SetMusic(music2); }));

            // The fill turns white here, and BeesOutsideHive then fades it with
            // fadeFromWhiteCurve.
            UIViewManager.Instance.FrontFillColor = Color.white;
            // Zero duration, so the curve is used only for this one step.
            yield return FiberAnimation.Animate(0f, this.fadeToWhiteCurve, t =>
            {
                UIViewManager.Instance.FrontFill = t;
            });
        }
    }
}

#endregion

#region ScrollBack

public partial class StoryOutroView
{
    [Serializable]
    public class ScrollBack : StoryState
    {
        public StoryOutroView view;
        public AnimationCurve scrollDownCurve;
        public float scrollDownDuration;

        MainMapButtonsView mapButtonsView;
        MainMapView mainMapView;

        public override void Initialize()
        {
            base.Initialize();

            this.mapButtonsView = UIViewManager.Instance.FindView<MainMapButtonsView>();
            this.mainMapView = view.parameters.mainMapView;
            // Crates stay hidden until the scroll in Logic reveals them.
            this.mainMapView.MapCrateController.HideAll();
        }

        public override void Exit()
        {
            base.Exit();

            // Turns location tracking back on and reactivates the children ShowMap hid, but leaves
            // this avatar inactive.
            PlayerAvatarMapLocation pl = this.mainMapView.gameObject.GetComponent<PlayerAvatarMapLocation>();
            pl.enabled = true;

            foreach(Transform child in this.mainMapView.transform)
            {
                if(child.gameObject != this.mainMapView.ScrollPanel.gameObject)
                {
                    child.gameObject.SetActive(true);
                }
            }
            pl.PlayerAvatar.gameObject.SetActive(false);
        }


        public override IEnumerator Logic()
        {
            this.view.MapViewCamera(this.mainMapView).enabled = true;

            yield return UIViewManager.Instance.FadeCameraFrontFill(0f, 0f, 0);

            // Runs ShowMap's scroll in reverse; each frame the map moves and any still-hidden
            // crates get their reveal animation.
            yield return FiberAnimation.Animate(scrollDownDuration, scrollDownCurve,
                    t =>
                    {
                        ScrollMapView(Vector2.Lerp(view.endMapOffset, view.startMapOffset, t), this.mainMapView);
                        this.mainMapView.MapCrateController.TriggerRevealAnimationIfHidden();
                    },
                    ignoreTimeScale: false);

            this.mapButtonsView.gameObject.SetActive(true);
            this.mapButtonsView.transform.parent.gameObject.SetActive(true);
            // The buttons start stretched 1.5 times vertically and are eased back to normal after
            // the avatar has grown from 0.001 to full size, each over 0.5 s.
            this.mapButtonsView.transform.parent.localScale = new Vector3(1, 1.5f, 1);

            this.mainMapView.mapAvatarController.playerAvatar.gameObject.SetActive(true);
            this.mainMapView.mapAvatarController.playerAvatar.transform.localScale = Vector3.one * 0.001f;
            {
                yield return FiberAnimation.ScaleTransform(
                    this.mainMapView.mapAvatarController.playerAvatar.transform,
                    this.mainMapView.mapAvatarController.playerAvatar.transform.localScale,
                    Vector3.one,
                    AnimationCurve.EaseInOut(0f, 0f, 1f, 1f),
                    0.5f);

                yield return FiberAnimation.ScaleTransform(
                    this.mapButtonsView.transform.parent,
                    new Vector3(1f, 1.5f, 1f),
                    Vector3.one,
                    AnimationCurve.EaseInOut(0f, 0f, 1f, 1f),
                    0.5f);
            }

            // Calls the caller's done action, then closes the view.
            view.CloseView();
        }
    }
}

#endregion

#region BEES OUTSIDE HIVE

public partial class StoryOutroView
{
    [Serializable]
    public class BeesOutsideHive : StoryState
    {
        public SoundDefinition sound;
        public SoundDefinition sound2;
        public AnimationCurve fadeFromWhiteCurve;

        /// <summary>
        /// Fixed waits add up to 4.5 s: sound2 plays at about 1.47 s, sound at about 1.87 s, then
        /// the fill turns black and fades in.
        /// </summary>
        public override IEnumerator Logic()
        {
            yield return FiberAnimation.Animate(0f, this.fadeFromWhiteCurve, t =>
            {
                UIViewManager.Instance.FrontFill = t;
            });

            yield return FiberHelper.Wait(1.46666666667f);
            sound2.Play();
            yield return FiberHelper.Wait(0.4f);
            sound.Play();
            yield return FiberHelper.Wait(2.63333333333f);

            UIViewManager.Instance.FrontFillColor = Color.black;

            yield return UIViewManager.Instance.FadeCameraFrontFill(1f, 0f, 0);
        }
    }
}

#endregion
