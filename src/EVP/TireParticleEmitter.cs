using UnityEngine;

namespace EVP
{
    [RequireComponent (typeof(ParticleSystem))]
    public partial class TireParticleEmitter : MonoBehaviour
    {
        public enum Mode { PressureAndSkid, PressureAndVelocity }

        public Mode mode = Mode.PressureAndSkid;
        public float emissionRate = 10.0f;
        public float emissionShuffle = 0.2f;
        public float maxLifetime = 7.0f;
        public float minVelocity = 1.0f;
        public float maxVelocity = 10.0f;
        public float tireVelocityRatio = 0.5f;
        public bool randomColor = false;
        public Color Color1 = Color.white;
        public Color Color2 = Color.white;

        ParticleSystem m_particles;
        ParticleSystem.EmitParams m_emitParams = new ParticleSystem.EmitParams();

        void OnEnable()
        {
            // disable continuous emission by default, allows to use emiter's Emit() method
            m_particles = GetComponent<ParticleSystem>();
            m_particles.Stop ();
        }

        // check emitter's intensity, emission rate, and emit particles for long enough time
        // returns new particle timing
        public float EmitParticle(Vector3 position, Vector3 wheelVelocity, Vector3 tireVelocity, float pressureRatio, float intensityRatio, float lastParticleTime)
        {
            if (!isActiveAndEnabled)
                return -1f;

            // initialize last timing if invalid
            if (lastParticleTime < 0.0f)
            {
                // no last particle in a while, emit one
                lastParticleTime = Time.time - 1.0f / emissionRate;
            }

            // particle count is delta time divided by emission rate
            int numParticles = (int)((Time.time - lastParticleTime) * emissionRate);

            // do not emit until there's atleast one particle to emit
            if (numParticles <= 0)
                return lastParticleTime;

            // scale lifetime skidding intensity
            float lifetime = 0.0f;
            switch(mode)
            {
                case Mode.PressureAndSkid:
                    lifetime = pressureRatio * intensityRatio * maxLifetime;
                    break;

                case Mode.PressureAndVelocity:
                    // sum up wheel and tire speeds
                    float speed = tireVelocity.magnitude + wheelVelocity.magnitude;
                    lifetime = pressureRatio * maxLifetime * Mathf.InverseLerp (minVelocity, maxVelocity, speed);
                    break;
            }

            // no need to emit if smoke basically doesn't exist
            if (lifetime <= 0.0f)
                return -1f;

            // emit particles
            for(int i=0;  i<numParticles;  i++)
            {
                // combine wheel and tire directions
                Vector3 direction = wheelVelocity * 0.9f + tireVelocity * tireVelocityRatio;

                // add up to 40% to particle lifetime
                float particlelifetime = lifetime * Random.Range(0.6f, 1.4f);

                // size is also based on pressure and skidding intensity
                float lifeTimeRatio = particlelifetime / maxLifetime;
                float size = lifeTimeRatio * Random.Range(0.8f, 1.4f);

                // randomize rotation to mitigate hard to miss repeated visuals
                float rotation = Random.Range(0.0f, 360.0f);

                // randomize color if applicable
                Color color = (randomColor == false) ? Color1 : Color.Lerp(Color1, Color2, Random.value);

                // pick a random simulation state to break the noise repeat patten
                uint randomSeed = (uint)Random.Range(0, 20000);

                // setup particle properties
                m_emitParams.position = position;
                m_emitParams.rotation = rotation;
                m_emitParams.velocity = direction;
                m_emitParams.angularVelocity = 0.0f;
                m_emitParams.startLifetime = particlelifetime;
                m_emitParams.startSize = size;
                m_emitParams.startColor = color;
                m_emitParams.randomSeed = randomSeed;

                // emit one particle
                m_particles.Emit(m_emitParams, 1);
            }

            // return new timing
            float randomShuffle = Random.Range(-emissionShuffle, emissionShuffle);
            return Time.time + randomShuffle / emissionRate;
        }
    }
}
