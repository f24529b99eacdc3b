// The engine stand-in's own host API (not Unity's), continued: input, sounds, animator state and particle collisions.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        // A key pressed now counts as gone down in the next frame the host steps.
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) Input.keysDown.Remove(key);
            else if (!Input.keysDown.ContainsKey(key)) Input.keysDown[key] = Time.frameCount + 1;
        }

        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

        // A silent sound asset of the given length in seconds.
        public static AudioClip CreateAudioClip(string name, float length) { return new AudioClip { name = name, clipLength = length }; }

        // An animator controller asset whose states play the clips, the first one on entry.
        public static RuntimeAnimatorController CreateAnimatorController(string name, params AnimationClip[] clips) { return new RuntimeAnimatorController { name = name, clips = clips }; }

        // The state an Animator was last told to Play.
        public static string AnimatorState(Animator animator) { return animator.state; }

        // A particle of the system hits the other object at the point: both sides get OnParticleCollision, and the system's GetCollisionEvents reports it this frame.
        public static void ParticleCollision(ParticleSystem system, GameObject other, Vector3 intersection)
        {
            if (system.collisionFrame != Time.frameCount) { system.collisions.Clear(); system.collisionFrame = Time.frameCount; }
            system.collisions.Add(new ParticleCollisionEvent { other = other, intersection = intersection });
            system.gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnParticleCollision", system.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
