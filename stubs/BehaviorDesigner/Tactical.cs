// Stand-in for the Behavior Designer Tactical pack's IDamageable: what its attack tasks hit.
namespace BehaviorDesigner.Runtime.Tactical
{
    public interface IDamageable
    {
        void Damage(float amount);
        bool IsAlive();
    }
}
