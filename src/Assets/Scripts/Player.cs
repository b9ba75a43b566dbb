/*
 * Drives a ball that falls through a stack of ring stages. The ball bounces off ring segments,
 * drops through hidden gap segments to score, and stops the run by pausing when it hits a blue
 * segment. Start sets a skin colour, opens a gap on the starting stage and builds the first rings
 * below Scale. CreateRing chains each new ring 3 units under the previous one through
 * _currentScale and reuses gapIndex, so the gaps line up. Update turns the Cylinder on touch
 * drags, eases the camera toward the last ring hit and adds rings as the ball descends. Revival
 * and gift purchases go through calls to the Android activity and string-status handlers that
 * restore Time.timeScale to 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public Transform playerTransform;
    private Vector3 offset;

    public Rigidbody _rigidbody;

    private Vector3 zeroPoint = Vector3.zero;

    /// <summary>
    /// Upward force applied once per bounce by Bounce, using ForceMode.Force after velocity is
    /// zeroed.
    /// </summary>
    public int force;

    public GameObject Scale;

    /// <summary>
    /// Child index of the first gap segment. It is chosen once in Start (1 to 9) and shared by
    /// every ring, so the gaps stay stacked vertically.
    /// </summary>
    private int gapIndex;

    public GameObject Cylinder;

    /// <summary>
    /// Most recently created ring; CreateRing places the next ring 3 units below it.
    /// </summary>
    private GameObject _currentScale;

    private Vector3 record;

    /// <summary>
    /// Ring of the last collided segment, which the camera tracks. It stays null until the first
    /// collision, and until then Update returns before spawning rings or moving the camera.
    /// </summary>
    private GameObject currentTorus;

    private GameObject mainCamera;

    /// <summary>
    /// Position of the latest ring created at index2 == 3. When the ball's y drops below it, Update
    /// adds three rings.
    /// </summary>
    private Vector3 pos;

    public Transform[] QuanArr;

    private int ArrIndex;

    private Queue<GameObject> quanQueue;

    public Button reviveButton;

    public Button chongshi_Btn;

    public Button start_btn;

    public GameObject BG;

    /// <summary>
    /// Cleared by Bounce and set again in OnCollisionExit, so each contact gives at most one push.
    /// </summary>
    private bool canBounce = true;

    public Button Gift_btn_Fuhuo;
    public GameObject ZhengChang_text;
    public GameObject Hei_text;
    public GameObject giftPanel;
    public Button Gift_2_btn;
    public Button buy_btn;
    public Button Gift_Close_btn;
    /// <summary>
    /// Time.time of the previous collision, seeded in Start; it is used to detect a fall longer
    /// than 2 seconds.
    /// </summary>
    private float tim;

    private Queue<GameObject> texiao_Image;

    public GameObject ScaleZhu;

    private Rigidbody rig;

    /// <summary>
    /// Number of rings passed, shown in TotalScoreText. Above 30 it unlocks the press-and-hold dive
    /// in Update.
    /// </summary>
    private int score;

    private Begin begin = new Begin();

    private bool shengcheng = true;
    /// <summary>
    /// Counts CreateRing calls in groups of three: at 1 pos2 is recorded, and at 3 pos is recorded
    /// and the count resets to 0.
    /// </summary>
    private int index2;
    /// <summary>
    /// Ring of the segment the ball last triggered.
    /// </summary>
    private GameObject dangqian;
    public int downforce;

    private Touch oldTouch1;
    private Touch oldTouch2;
    private Vector3 presentPos;

    /// <summary>
    /// Seconds the current mouse press has been held; 0.2 separates a short press from a long one.
    /// </summary>
    private float _dateTime;

    private Rigidbody rrr;

    private bool isPlay;

    private bool baozou;

    private Vector3 pos2;

    public GameObject stage;

    public GameObject iiimage;

    public GameObject kong;

    public GameObject Panel;

    public Text TotalScoreText;
    public GameObject Sphere;

    public AudioSource collisionSound;

    /// <summary>
    /// Ball position at the blue hit that paused the game; a successful revive puts the ball 2
    /// units above it.
    /// </summary>
    private Vector3 Die_pos;

    /// <summary>
    /// Awake runs before Start, so the queues exist before Start's CreateRing calls enqueue into
    /// them. The game runs at double speed, and every resume path restores 2 rather than 1.
    /// </summary>
    private void Awake() 
    {
        Time.timeScale = 2;                             
        quanQueue = new Queue<GameObject>();
        texiao_Image = new Queue<GameObject>();
    }

    /// <summary>
    /// "0" shows ZhengChang_text; any other value shows Hei_text instead, so exactly one of the two
    /// is active.
    /// </summary>
    private void HeiText(string num)
    {
        if(num == "0")
        {
            ZhengChang_text.SetActive(true);
            Hei_text.SetActive(false);
        }
        else
        {
            ZhengChang_text.SetActive(false);
            Hei_text.SetActive(true);
        }
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so at timeScale 2 this is about 3 real seconds before the
    /// game pauses and giftPanel opens.
    /// </summary>
    IEnumerator WaitGift_2()
    {
        yield return new WaitForSeconds(6);
        Time.timeScale = 0;
        giftPanel.SetActive(true);
    }

    /// <summary>
    /// Only "1" closes the panel, resumes at speed 2 and calls YouxiLIBAO(450). Any other value
    /// only logs and leaves the game as it was.
    /// </summary>
    private void Gift_2_CallBack(string num)
    {
        if (num == "1")
        {
            giftPanel.SetActive(false);
            print("支付成功");
            Time.timeScale = 2;
            begin.YouxiLIBAO(450);
        }
        else
        {
            print("支付失败"+num);
        }
    }

    /// <summary>
    /// Calls Hei_Gift_2_OnClick on the current Android activity before wiring the buttons. The
    /// using blocks dispose the Java handles after each call.
    /// </summary>
    void Start()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Hei_Gift_2_OnClick");
            }
        }

        // buy_btn and Gift_2_btn make the same Gift_2_OnClick call on the activity.
        buy_btn.onClick.AddListener(() =>
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("Gift_2_OnClick");
                }
            }
        });

        Gift_Close_btn.onClick.AddListener(() =>
        {
            giftPanel.SetActive(false);
            Time.timeScale = 2;
        });

        Gift_2_btn.onClick.AddListener(() =>
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("Gift_2_OnClick");
                }
            }
        });

        Gift_btn_Fuhuo.onClick.AddListener(() 
            =>{
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("Hei_Fuhuo");
                }
            }
        });

        // Ids 0 to 7 each select a ball colour; any other id keeps the material's own colour.
        switch (Item.pifuid)
        {
            case 0:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(70 / 255f, 170 / 255f, 200 / 255f);
                break;
            case 1:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(70 / 255f, 220 / 255f, 180 / 255f);
                break;
            case 2:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(74 / 255f, 206 / 255f, 81 / 255f);
                break;
            case 3:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(80 / 255f, 220 / 255f, 200 / 255f);
                break;
            case 4:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(90 / 255f, 80 / 255f, 180 / 255f);
                break;
            case 5:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(170 / 255f, 70 / 255f, 190 / 255f);
                break;
            case 6:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(219 / 255f, 58 / 255f, 58 / 255f);
                break;
            case 7:
                gameObject.GetComponent<MeshRenderer>().material.color = new Color(220 / 255f, 190 / 255f, 50 / 255f);
                break;
        }
        tim = Time.time;
        reviveButton.onClick.AddListener(()=> 
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("FuHuo_IsSuccess");                    
                }
            }
        });

        // LoadScene finishes on the next frame, so Begin.yincang is already false when the Begin
        // scene starts.
        chongshi_Btn.onClick.AddListener(()=> 
        {
            SceneManager.LoadScene("Begin");
            Begin.yincang = false;
        });
        gapIndex = UnityEngine.Random.Range(1, 10);

        // convex must be set before isTrigger, because a MeshCollider can only be a trigger when
        // it is convex. Hiding the renderer leaves a visible gap that the ball can fall through.
        for (int i = 0; i < 2; i++)
        {
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().convex = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().isTrigger = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshRenderer>().enabled = false;
        }

        kong = stage;
        // The first CreateRing places its ring 3 units below Scale, and pos starts at Scale's
        // position.
        _currentScale = Scale;

        pos = _currentScale.transform.position;

        if (stage!=null)
        {
            CreateRing();
        }

        // Seven rings in total, including the guarded call above. index2 reaches 3 on the third
        // and sixth calls, so pos ends at the sixth ring, 18 units below Scale.
        CreateRing();
        CreateRing();
        CreateRing();
        CreateRing();
        CreateRing();
        CreateRing();



        offset = transform.position - playerTransform.position;

        mainCamera = Camera.main.gameObject;
    }

    /// <summary>
    /// On "1", the ball returns 2 units above Die_pos, Panel hides and play resumes. The collider
    /// is a trigger for 2 scaled seconds, so no OnCollisionEnter blue check can fire right away.
    /// </summary>
    private void Buy_Fuhuo_Success(string num)
    {
        if(num == "1")
        {
            transform.position = Die_pos + new Vector3(0,2,0);
            Panel.SetActive(false);
            Time.timeScale = 2;
            GetComponent<Collider>().isTrigger = true;
            StartCoroutine(Wait());
        }
    }

    /// <summary>
    /// Any value except "0" makes the same FuHuo_IsSuccess call as the revive button.
    /// </summary>
    private void Buy_Fuhuo_CallBack(string num)
    {
        if (num != "0")
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("FuHuo_IsSuccess");
                }
            }
        }
    }

    /// <summary>
    /// Ends the revive grace period by making the collider solid again.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        GetComponent<Collider>().isTrigger = false;
    }

    /// <summary>
    /// Zeroing velocity first makes each bounce the same height whatever the falling speed.
    /// </summary>
    private void Bounce()
    {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.AddForce(Vector3.up * force, ForceMode.Force);
        canBounce = false;
    }

    /// <summary>
    /// Hides the whole ring one scaled second after its pieces are thrown.
    /// </summary>
    IEnumerator Wait(Collider other)
    {
        yield return new WaitForSeconds(1);
        other.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives the first 36 children of the triggered segment's ring a Rigidbody, disables their
    /// colliders and throws each outward with an impulse of 15. A NullReferenceException stops the
    /// loop and is ignored.
    /// </summary>
    private void sankai(Collider other)
    {
        try
        {
            for (int i = 0; i < 36; i++)
            {
                rig = other.transform.parent.GetChild(i).gameObject.AddComponent<Rigidbody>();

                // Negating (Sphere minus child) gives a vector from the Sphere to the child, so
                // pieces fly away from the ball.
                Vector3 vray = (Sphere.transform.position - other.transform.parent.GetChild(i).position)*-1;
                vray = vray.normalized;


                other.transform.parent.GetChild(i).gameObject.GetComponent<Collider>().enabled = false;

                //散开
                rig.AddForce(vray * 15, ForceMode.Impulse);
                //消失
                StartCoroutine(Wait(other));
            }
        }
        catch (NullReferenceException)
        {

        }
    }

    /// <summary>
    /// Any value except "0" schedules the gift panel through WaitGift_2.
    /// </summary>
    private void Hei_Gift_2_CallBack(string num)
    {
        if (num != "0")
        {
            StartCoroutine(WaitGift_2());
        }
    }

    /// <summary>
    /// Clears baozou ten scaled seconds after the coroutine starts.
    /// </summary>
    IEnumerator StartBaoZou()
    {
        yield return new WaitForSeconds(10);

        baozou = false;
    }

    private void Update()
    {

        // The press-and-hold dive is only active once score exceeds 30.
        if (score > 30)
        {
            if (Input.GetMouseButtonDown(0))
            {
                //触发长按事件
                isPlay = true;
            }
            if (isPlay)
            {
                // For the first 0.2 s of a press, the ball is a trigger moving down at 5 units/s
                // and passes through segments; after that its collider is solid again. For
                // example, a 0.5 s hold dives for 0.2 s and then collides normally.
                _dateTime += Time.deltaTime;
                if (_dateTime <= 0.2f)
                {
                    //按住为未接触状态

                    GetComponent<Collider>().isTrigger = true;
                    _rigidbody.velocity = new Vector3(0, -5, 0);

                    //短按
                    if (Input.GetMouseButtonUp(0))
                    {
                        print("点击" + _dateTime);
                        isPlay = false;
                        _dateTime = 0;
                    }
                }
                else
                {
                    //长按
                    GetComponent<Collider>().isTrigger = false;

                    if (Input.GetMouseButtonUp(0))
                    {
                        isPlay = false;

                        print("长按" + _dateTime);
                        _dateTime = 0;
                        GetComponent<Collider>().isTrigger = false;
                    }

                }
                // Releasing the button at any point clears the press state and restores the solid
                // collider.
                if (Input.GetMouseButtonUp(0))
                {
                    isPlay = false;
                    _dateTime = 0;

                    GetComponent<Collider>().isTrigger = false;
                }
            }
        }



        // A drag of d pixels turns the Cylinder, and every ring parented to it, by 0.6·d degrees
        // about y; a 50-pixel drag turns it 30 degrees.
        if (Input.touchCount > 0)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                print(Input.GetTouch(0).deltaPosition + "======");
                //根据前后一帧的手指距离决定方法增量
                Vector2 delta = Input.GetTouch(0).deltaPosition * 0.6f;
                Cylinder.transform.Rotate(0, delta.x, 0f);
            }
        }


        try
        {
            // t = deltaTime*2 moves the camera a fraction of the way to 3 units above the current
            // ring. At 60 fps and timeScale 2, deltaTime ≈ 0.033, so t ≈ 0.067 per frame.
            presentPos = Vector3.Lerp(mainCamera.transform.position, new Vector3(mainCamera.transform.position.x, currentTorus.transform.position.y + 3f, mainCamera.transform.position.z), Time.deltaTime * 2);
        }
        catch (NullReferenceException)
        {
            return;
        }

        // Three calls always include one where index2 reaches 3, so pos moves to a lower new ring
        // and this branch does not fire again on the next frame.
        if (transform.position.y < pos.y)
        {
            CreateRing();
            CreateRing();
            CreateRing();
        }



        mainCamera.transform.position = presentPos;

        if (dangqian == null)
        {
            return;
        }
        if (transform.position.y < (dangqian.transform.position.y + 0.8))
        {
            shengcheng = true;
        }
    }

    IEnumerator XiaoShi()
    {
        yield return new WaitForSeconds(2);
        dangqian.SetActive(false);
    }

    /// <summary>
    /// Instantiates Scale 3 units below _currentScale, with a random turn about y, as a child of
    /// Cylinder. Children gapIndex to gapIndex+8 become invisible convex triggers that form the
    /// gap; for example, gapIndex 4 hides children 4 to 12.
    /// </summary>
    private void CreateRing()
    {
        // The upper bound is excluded, so blueIndex is 10 to 29 and the two blue children lie
        // between 10 and 30.
        int blueIndex = UnityEngine.Random.Range(10, 30);
        index2++;

        stage = Instantiate(Scale, _currentScale.transform.position + new Vector3(0, -3, 0), Quaternion.identity, Cylinder.transform);
        stage.transform.Rotate(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));

        kong = stage;

        quanQueue.Enqueue(stage);
        if (index2 == 1)
        {
            pos2 = stage.transform.position;
        }
        if (index2 == 3)
        {
            pos = stage.transform.position;
            index2 = 0;
        }
        for (int i = 0; i < 9; i++)
        {
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().convex = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().isTrigger = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshRenderer>().enabled = false;
            stage.transform.GetChild(blueIndex).GetComponent<MeshRenderer>().material.color = Color.blue;
            stage.transform.GetChild(blueIndex + 1).GetComponent<MeshRenderer>().material.color = Color.blue;
            //在10到30之间改颜色
        }

        // Moving _currentScale forward is what makes the next ring stack under this one.
        _currentScale = stage;
    }

    private void GameOver()
    {
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Ends the one-second trigger window that OnCollisionEnter opens on Sphere.
    /// </summary>
    IEnumerator WaitWudi()
    {
        yield return new WaitForSeconds(1);
        Sphere.transform.GetComponent<Collider>().isTrigger = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint[] points = collision.contacts;

        if (!collisionSound.isPlaying)
        {
            collisionSound.Play();
        }
        // A gap of more than 2 s between collisions makes Sphere a trigger for one second, and the
        // blue check below treats that as immune. For example, hits at 10 s and 12.5 s give a gap
        // of 2.5 s.
        if ((Time.time - tim) > 2f)
        {
            Sphere.transform.GetComponent<Collider>().isTrigger = true;
            Debug.Log((Time.time - tim) + "======");
            StartCoroutine(WaitWudi());
        }
        tim = Time.time;
        // A segment is deadly only if its material colour equals Color.blue exactly, as set by
        // CreateRing. The steps below still run after the game pauses.
        if (collision.transform.GetComponent<MeshRenderer>().material.color == Color.blue)
        {
            if (Sphere.transform.GetComponent<Collider>().isTrigger)
            {
                //下落过程不掉血
                return;
            }
            Die_pos = transform.position;
            Time.timeScale = 0;

            Panel.SetActive(true);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("Hei_Text_Back");
                }
            }
        }

        currentTorus = collision.transform.parent.gameObject;

        // iiimage is replaced by each clone, so every effect is copied from the previous copy.
        // Each one is parented to the ring, 0.4 above the hit segment.
        iiimage = Instantiate(iiimage, new Vector3(-0.070999995f, collision.transform.position.y + 0.4f, -0.28100002f), Quaternion.identity, currentTorus.transform);
        iiimage.transform.Rotate(new Vector3(-90, 0, -42));
        texiao_Image.Enqueue(iiimage);

        // A segment with an enabled collider causes a bounce; otherwise the ball is pushed down at
        // 5 units/s.
        if (canBounce)
        {
            if (collision.transform.GetComponent<Collider>().enabled)
            {
                //接触小球,弹起
                Bounce();
            }
            else
            {
                //不接触小球,快速下落

                _rigidbody.velocity = new Vector3(0, -5, 0);

            }
        }

    }

    private void OnCollisionExit(Collision collision)
    {
        canBounce = true;
    }
    /// <summary>
    /// Repeated calls do not score twice, because xiaochu retags the ring the first time.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        sankai(other);
        xiaochu(other);
    }


    private void OnTriggerEnter(Collider other)
    {
        sankai(other);
        xiaochu(other);
        // The score text updates here only, after xiaochu may have added a point.
        TotalScoreText.text=score.ToString();

    }

    /// <summary>
    /// Only a parent tagged "Quan" scores and adds a new ring. Retagging it "Null" makes later
    /// triggers on the same ring skip this branch, while dangqian still updates on every call.
    /// </summary>
    private void xiaochu(Collider other)
    {
        if (other.transform.parent.tag == "Quan")
        {
            score++;
            CreateRing();
            other.transform.parent.tag = "Null";
        }

        dangqian = other.transform.parent.gameObject;

    }
}
