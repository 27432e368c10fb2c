/*
 * Plays the game's sound effects and the reward animation that flies coin or emerald particles
 * into a HUD counter, reached through the static Instance field. Every sound goes through
 * PlaySound, which checks the session's sound option, so muting is decided in one place. The
 * reward path runs EmitParticlesToHUD to find and bounce the HUD target, ParticleEmitter to run
 * the burst for a fixed time, and ParticleSettingUp to aim the emitter. A separate coroutine plays
 * the coin sound one second later.
 */
using System.Collections;
using Prime31.ZestKit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace SeldaLor {

    public class VFXManager : MonoBehaviour {

        public static VFXManager Instance;

        /// <summary>
        /// Particle object inside a UI canvas; its parent RectTransform is the space HUD positions
        /// are converted into, and it needs a UIParticleSystem next to its ParticleSystem.
        /// </summary>
        public GameObject particleInstance;

        public AudioClip[] soundMoves;
        public AudioClip[] soundDie;
        public AudioClip[] soundCastling;
        public AudioClip soundSwash;
        public AudioClip soundGoldy;
        public AudioClip soundGoldyDown;
        public AudioClip soundWin;
        public AudioClip soundDraw;
        public AudioClip soundLose;
        public AudioClip soundClick;
        public AudioClip soundJoin;
        public AudioClip soundButtonClick;

        private void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of VFXManager!");
            }
            Instance = this;
        }

        #region Game sounds / Animations
        public void EmitCoinsFromBottomToHUD()
        {
            EmitParticlesToHUD(Constants.HUDCoin, new Vector2(0f, 0f), Constants.EmitterMoneyArc, Hlp.Sprite(SpriteName.IconGold));
            // The delayed coin sound starts even when no HUD object is found and no particles fly.
            StartCoroutine(PlayCoinDrops());
        }

        public void EmitEmeraldsFromBottomToHUD()
        {
            EmitParticlesToHUD(Constants.HUDEmerald, new Vector2(0f, 0f), Constants.EmitterMoneyArc, Hlp.Sprite(SpriteName.IconEmerald));
            StartCoroutine(PlayCoinDrops());
        }

        protected void EmitParticlesToHUD(string HUDTag, Vector2 start, float arc, Sprite sprite)
        {
            // If no object carries the tag, the call ends with no bounce and no particles.
            GameObject HUD = GameObject.FindGameObjectWithTag(HUDTag);
            if (HUD == null)
                return;
            RectTransform parent = particleInstance.transform.parent as RectTransform;
            RectTransform HUDparent = HUD.transform as RectTransform;
            // Bounces the HUD target's scale up to 1.2 and back in 0.3 second steps, looping four
            // times in ping-pong.
            HUDparent.ZKlocalScaleTo(new Vector3(1.2f, 1.2f, 1.0f), 0.3f).setLoops(LoopType.PingPong, 4, 0f).setEaseType(EaseType.BounceInOut).start();

            // move the particle system to the button
            Vector2 end = new Vector2(0f, 0f);
            Vector2 pointLoc = new Vector2(HUD.transform.position.x, HUD.transform.position.y);
            // Converts the HUD's position into the particle parent's local space with no camera,
            // which treats it as a screen point as in an overlay canvas; if the conversion fails,
            // no particles are emitted.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, pointLoc, null, out end))
            {
                EmitParticles(start, end, arc, sprite);
            }
        }

        protected void EmitParticles(Vector2 start, Vector2 end, float arc, Sprite sprite)
        {
            StartCoroutine(ParticleEmitter(start, end, arc, sprite));

        }

        /// <summary>
        /// Emits for Constants.EmitterMoneyTime seconds and then stops; without a particle object
        /// it just yields one frame.
        /// </summary>
        protected IEnumerator ParticleEmitter(Vector2 start, Vector2 end, float arc, Sprite sprite)
        {
            if (particleInstance != null)
            {
                ParticleSystem ps = particleInstance.GetComponent<ParticleSystem>();

                ParticleSettingUp(ps, start, end, arc, sprite);

                ps.Play();

                var em = ps.emission;
                em.enabled = true;
                yield return new WaitForSeconds(Constants.EmitterMoneyTime);
                em.enabled = false;
                ps.Stop();
            }
            else
                yield return null;
        }

        /// <summary>
        /// Aims the emitter: it sits at the end point, the shape circle's radius equals the
        /// distance to start, and a negative start speed sends particles from the circle edge
        /// inward toward the centre.
        /// </summary>
        protected void ParticleSettingUp(ParticleSystem ps, Vector2 start, Vector2 end, float arcAngle, Sprite sprite)
        {
            // particle shape
            // https://docs.unity3d.com/ScriptReference/ParticleSystem.ShapeModule.html
            var shapeModule = ps.shape;

            var uiParticleSystem = ps.GetComponent<UIParticleSystem>();
            uiParticleSystem.particleSprite = sprite;
            uiParticleSystem.RefreshParticleSprite();

            float distance = Vector2.Distance(start, end);
            // Half the arc angle in degrees; subtracting it from the rotation centres the arc on
            // the direction of the start point.
            float arcRad = arcAngle / 2.0f;
            shapeModule.radius = distance;
            shapeModule.arc = arcAngle;

            // Example: start (0,0) and end (100,0) give distance 100 and an angle from end to
            // start of 180 degrees; with a 60 degree arc, the rotation is 180 - 30 = 150, so the
            // arc spans 150 to 210 degrees around the start direction.
            float angle = Mathf.Atan2(start.y - end.y, start.x - end.x);
            float result = angle * Mathf.Rad2Deg;
            RectTransform currentPosition = particleInstance.transform as RectTransform;
            currentPosition.anchoredPosition = end;
            currentPosition.eulerAngles = new Vector3(0, 0, result - arcRad);

            // particle main
            var mainModule = ps.main;
            // How far particles travel inward also depends on the particle lifetime.
            mainModule.startSpeed = -distance;
        }

        /// <summary>
        /// Scales the icon up by mul over dur seconds and back with a single ping-pong loop.
        /// </summary>
        public void IconBounce(Image icon, float mul = 1.5f, float dur = .1f)
        {
            icon.rectTransform.ZKlocalScaleTo(Vector2.one * mul, dur).setEaseType(EaseType.CubicInOut).setLoops(LoopType.PingPong, 1).start();
        }

        public void PlayCoinDownDrop()
        {
            PlaySound(soundGoldyDown);
        }

        private IEnumerator PlayCoinDrops()
        {
            yield return new WaitForSeconds(1f);
            PlaySound(soundGoldy);
        }

        public void PlayOrderSlideInEvent(float volume = 1.0f)
        {
            PlaySound(soundSwash, volume);
        }

        public void PlayOrderSlideOutEvent(float volume = 1.0f)
        {
            PlaySound(soundSwash, volume);
        }

        /// <summary>
        /// Picks the sound from the last move only: castling takes priority over capture, and
        /// neither means a plain move. A null game or an empty move list plays nothing.
        /// </summary>
        public void PlayBoardEvent(ChessDotNet.ChessGame game)
        {
            if (game == null || game.Moves.Count == 0)
                return;
            ChessDotNet.DetailedMove currentMove = game.Moves[game.Moves.Count - 1];
            if (currentMove.Castling != ChessDotNet.CastlingType.None)
            {
                PlayRandomSound(soundCastling, 2f);
            }
            else if (currentMove.IsCapture)
            {
                PlayRandomSound(soundDie, 2f);
            }
            else
            {
                PlayRandomSound(soundMoves, 2f);
            }
        }

        public void PlayWinSound()
        {
            PlaySound(soundWin);
        }

        public void PlayDrawSound()
        {
            PlaySound(soundDraw);
        }

        public void PlayLoseSound()
        {
            PlaySound(soundLose);
        }

        /// <summary>
        /// Status 2 plays the draw sound; statuses 1, 3 and 5 play win or lose by comparing the
        /// winner id with the session's id; any other status is silent.
        /// </summary>
        public void PlayFinishSound(int status, int winner)
        {
            if (status == 2)
            {
                PlayDrawSound();
            }
            else if (status == 1 || status == 3 || status == 5)
            {
                if (Hlp.Session.GetId() == winner)
                    PlayWinSound();
                else
                    PlayLoseSound();
            }
        }

        public void PlayClickSound()
        {
            PlaySound(soundClick, .4f);
        }

        public void PlayButtonClickSound()
        {
            PlaySound(soundButtonClick, .4f);
        }

        public void PlayJoinSound()
        {
            PlaySound(soundJoin, .5f);
        }

        protected void PlayRandomSound(AudioClip[] clips, float volume = 1.0f)
        {
            // Random.Range with ints excludes the upper bound, so indices run from 0 to Length-1;
            // an empty array makes the indexing throw.
            AudioClip clip = clips[Random.Range(0, clips.Length)];
            PlaySound(clip, volume);
        }

        // basic sound
        protected void PlaySound(AudioClip clip, float volume = 1.0f)
        {
            // Null clips are skipped, so unassigned inspector slots are silent.
            if (clip == null)
                return;
            // Sound plays when the option is on or when nobody is logged in; PlayClipAtPoint
            // creates a temporary audio source at the world origin.
            if (Hlp.Session.IsOptSoundEnabled())
                AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
        }
        #endregion
    }
}
