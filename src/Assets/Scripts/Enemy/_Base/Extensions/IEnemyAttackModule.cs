public interface IEnemyAttackModule
{
    void StartAttack();
    void StopAttack();
}
