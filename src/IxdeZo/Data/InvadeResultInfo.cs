/*
 * Holds one invade or defense outcome parsed from the server reply; it is filled through Init
 * after construction.
 */
namespace IxdeZo.Data {
public class InvadeResultInfo {

    public bool IsDefend;
    public bool IsSuccess;
    public int MyScore;
    public int DeltaScore;
    public int EnemyScore;

    public InvadeResultInfo () {
    }

    public void Init (bool isdefend, bool issuccess, int ms, int ds, int es) {
        IsDefend = isdefend;
        IsSuccess = issuccess;
        MyScore = ms;
        DeltaScore = ds;
        EnemyScore = es;
    }
}
}
