//--------------------------------------------------------------
// Dice.cs
// サイコロ用のクラス(仮)
//--------------------------------------------------------------
using UnityEngine;

//--------------------------------------------------------------
// クラス
//--------------------------------------------------------------
public class Dice : MonoBehaviour
{
    //-------------------------------
	// 変数
    //-------------------------------
    public float speed = 0.0f;             // サイコロの自転速度
    /// <summary>
    /// Spin rate around the Y axis while the die waits in ROTATE. It is copied from speed in
    /// inisialize and halved on every collision, so it also scales the bounce forces in
    /// OnCollisionEnter.
    /// </summary>
    private float rotspeed;
    private int value = 0;                       // サイコロの出目
    public Vector3 iniPos;
    public GameObject perticle;
    /// <summary>
    /// States advance INI, ROTATE, BOUND, LANDED, each step taken by Update; nothing in this class
    /// sets INI again after Start.
    /// </summary>
    private enum DICE_STATE{
        INI,
        ROTATE,
        BOUND,
        LANDED,
    }

    DICE_STATE diceState;

   
    //サイコロが同じ場所にあったらturntとか進めないように
    private int stayPoint;

    bool testbool = false;

    int testcount = 0;
    float testave = 0;

    //データ用
    float hokenTime;
    //データ用

    private int tempValue;
    // 返り値メソッド
    public int Value{
        get{return value;}
    }

    void Start()
    {
		inisialize();
        iniPos = transform.position;
        // Starting in INI keeps the die pinned at iniPos with no motion until a touch arrives.
        diceState = DICE_STATE.INI;
    }

    void Update()
    {
        //タッチされたかどうか判定
        bool isTouch = false;
        // A touch counts only when a finger lifts while EventState is NONE or DICE_WAIT; any one
        // such finger is enough.
        for(int i = 0;i < Input.touchCount;i ++){
            if(Input.GetTouch(i).phase == TouchPhase.Ended){
                if(MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE || MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.DICE_WAIT){
                    isTouch = true;
                }
            }
        }

        // Reset every frame and set from tempValue only in LANDED, so Value reads 0 until the die
        // has settled.
        value = 0;
        Debug.Log (diceState);

        switch(diceState){
        case DICE_STATE.INI:
            //サイコロがころころ自転する場所に出す
            if(isTouch){
                // Leaving INI claims the event state as DICE_WAIT; it goes back to NONE on landing
                // or in OnDestroy.
                if(MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.NONE || MedicalGameManager.EventState == MedicalGameManager.EVENTSTATE.DICE_WAIT){
                    diceState = DICE_STATE.ROTATE;
                    MedicalGameManager.EventState = MedicalGameManager.EVENTSTATE.DICE_WAIT;
                }
            }
            // Position and velocities are forced every frame so gravity cannot move the die before
            // it is thrown.
            transform.position = iniPos;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = new Vector3(0.0f, 0.0f,0.0f);
            break;
        case DICE_STATE.ROTATE:
            //回す
            transform.position = iniPos;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = new Vector3(0.0f, rotspeed,0.0f);
            //投げる
            if (isTouch) {
                diceState = DICE_STATE.BOUND;
                hokenTime = Time.time;
                // Integer Random.Range excludes the upper bound, so each spin axis gets -360 to
                // 359 and the upward force 100 to 599.
                rigidbody.angularVelocity = new Vector3(Random.Range(-360,360), Random.Range(-360,360), Random.Range(-360,360));
                rigidbody.AddForce(new Vector3(Random.Range(-300,300), Random.Range(100,600), Random.Range(-300,300)));
				
            }
            // Cleared while spinning so the stuck counter starts fresh for each throw.
            stayPoint = 0;
            break;
        case DICE_STATE.BOUND:

            //振ったあとは遅くしてったほうがらしいね
            rigidbody.angularVelocity = rigidbody.angularVelocity * 0.9f;

            //振ったサイコロの出目を決める
            int spotValue = this.GetSpotsCount();
            // A roll counts only when a face is within the GetSpotsCount threshold and both linear
            // and angular speed are under 0.1; a die resting on an edge reads 0 and keeps rolling.
            if(spotValue > 0 && this.rigidbody.velocity.magnitude < 0.1f && this.rigidbody.angularVelocity.magnitude <0.1f){
                tempValue = spotValue;
                diceState = DICE_STATE.LANDED;
                MedicalGameManager.EventState = MedicalGameManager.EVENTSTATE.NONE;
            }else{
                // If either speed is near zero without a readable face, frames are counted; on the
                // 31st such frame a fixed spin is applied to tip the die off an edge or corner.
                if(rigidbody.velocity.magnitude < 0.1f || this.rigidbody.angularVelocity.magnitude <0.1f ){
                    stayPoint ++;
                    if(stayPoint >30){
                        this.rigidbody.angularVelocity = new Vector3(50, 200,80);
                        stayPoint = 0;
                    }
                }else if(Time.time - hokenTime > 4){
                    rigidbody.angularVelocity = new Vector3(100, 200,100);
                    hokenTime = Time.time;
                }
            }
            // Once spin falls under 1 it is cut to a tenth, which quickly brings it below the 0.1
            // landing threshold.
            if(rigidbody.angularVelocity.magnitude < 1){
                rigidbody.angularVelocity = rigidbody.angularVelocity * 0.1f;
            }
            break;
        case DICE_STATE.LANDED:
            value = tempValue;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = new Vector3(0.0f, 0.0f,0.0f);
            break;

        }
        // Gravity is re-enabled every frame, whatever the state.
        rigidbody.useGravity = true;
    }


    void OnCollisionEnter(Collision collision)
    {
        // 衝突した時
        if(SingletonMonoBehaviour<SEManager>.Instance) {
            SingletonMonoBehaviour<SEManager>.Instance.Play(SEID.BOUND);
        }
        // Each hit halves rotspeed for good, so later pushes and the later Y spin grow weaker.
        rotspeed /= 2;
        // A wall tagged DiceWall pushes the die along the wall's forward axis and sets a Y spin;
        // any other surface pushes it upward.
        if(collision.gameObject.tag == "DiceWall"){
            rigidbody.AddForce(collision.gameObject.transform.forward * rotspeed * 10);
            rigidbody.angularVelocity = new Vector3(0.0f, rotspeed * 2.0f,0.0f);
        } else{
            rigidbody.AddForce(Vector3.up * rotspeed * 10);
        }

        // The particle spawns at the first contact point, is parented to the die so it follows it,
        // and is removed after one second.
        GameObject any = (GameObject)Instantiate(perticle, collision.contacts[0].point, Quaternion.Euler(Vector3.zero));
        any.transform.parent = gameObject.transform;
        Destroy (any, 1);
    }

    // 着地する前に消されたサイコロはイベント状態を戻す
    void OnDestroy()
    {
        // ROTATE and BOUND hold EventState at DICE_WAIT; without this reset a die removed mid-roll
        // would leave the game waiting.
        if(diceState == DICE_STATE.ROTATE || diceState == DICE_STATE.BOUND){
            MedicalGameManager.EventState = MedicalGameManager.EVENTSTATE.NONE;
        }
    }

    private void inisialize(){
        // Raised from Unity's small default so the large random spins set in Update are not
        // capped.
        rigidbody.maxAngularVelocity = 10000f;
        rotspeed = speed;

        //最初の座標をランダムに設定
        //出目が０になったら出目が０であるするところまでランダムで回す
        do{
            // Runs at least once and repeats until no face axis is within the landing threshold,
            // so the die starts tilted and reads 0.
            transform.Rotate((float)Random.Range(0,360), (float)Random.Range(0,360), (float)Random.Range(0,360));
        }while (GetSpotsCount() != 0);
    } 

    /// <summary>
    /// サイコロの出目を取得する
    /// </summary>
    private int GetSpotsCount(){
        int spots = 0;
        // Cosine threshold: an axis counts as pointing down only within about 8 degrees of
        // straight down.
        float rock = 0.99f;
        //下向きのベクトル（方向を表す
        Vector3 down = Vector3.down;
        float dot;

        // サイコロの各面の向きと下向きベクトルの内積をとる
        dot = Vector3.Dot (transform.forward, down);
        if (dot >= rock)
        {
            // In HALF and HALF_DOBLE each result appears twice: forward down or right down reads
            // 3, forward up or right up reads 1, and either end of the third axis reads 2.
            if(MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF || MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF_DOBLE){
                spots = 3;
            } else {
                spots = 6;
            }
        }else if (dot <= -rock)
        {
            spots = 1;
        }
        // 類似計算
        dot = Vector3.Dot (transform.right, down);
        if (dot >= rock)
        {
            spots = 3;
        }else if (dot <= -rock)
        {
            if(MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF || MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF_DOBLE){
                spots = 1;
            } else{
                spots = 4;
            }
        }
        // 類似計算
        dot = Vector3.Dot (Vector3.Cross(transform.forward, transform.right), down);
        if (dot >= rock)
        {
            spots = 2;
        }else if (dot <= -rock)
        {
            if(MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF || MedicalGameManager.DiceMode == MedicalGameManager.DICEMODE.HALF_DOBLE){
                spots = 2;
            }else{
                spots = 5;
            }
        }
        // Returns 0 when no axis is within the threshold, for example when the die rests on an
        // edge.
        return spots;
    }
}
