/*
 * Controls the player ship. While the static start flag is set, each frame it moves the ship by
 * joystick input, counts survival time, raises the wave every 15 seconds and runs the shield
 * cooldown. ShieldAct shows the shield for 5 seconds while the 30-second cooldown runs, and
 * ShieldReset restores the button afterwards. Touching a Dot-tagged object ends the run: Boom
 * plays the explosion and returns the ship to its start, while check shakes the camera and reports
 * the time to Gamemanager. Startss begins a new run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class Ships : MonoBehaviour
{
    /// <summary>
    /// Static, so shared by every Ships instance; Update does nothing while it is false, and check
    /// clears it on a hit.
    /// </summary>
    public static bool start = false; // 게임시작 안함
    public GameObject cameras; // 카메라
    private Vector3 camera_original_position; // 카메라 위치
    public Sprite ship; //쉽
    public Sprite[] explo = new Sprite[8]; // 폭발
    private Vector3 inputVector; //인풋벡터
    public GameObject manager; // 게임 매니저
    public GameObject Uimanager; // UI manager
    public GameObject shield; // 쉴드
    public GameObject shcooltime; //쉴드 쿨타임
    public GameObject shieldbt; //쉴드 버튼
    public Text shieldcooltime; //쉴드 시간
    public Text time;  // 시간
    public Text stagetext; // 스테이지
    private int stage = 1; //정수형 스테이지로 계산으로 넣기 이므로

    private CharacterController _charctrl; //캐릭터 콘트롤러
    private Transform _transform; //트렌스폼
    /// <summary>
    /// Overwritten in Start with the ship's local position, which Boom uses to put the ship back.
    /// </summary>
    private Vector3 pos = new Vector3(-0.08000001F, 0.18F, -0.1199999F); // 포지션
    private float times; //  스코어 시간 계산으로 넣기 위한 실수타입
    public float Speed = 5; //스피드
    private float cooltime = 30; // 쉴드 쿨타임
    private bool cooling;  // 쿨타임 중여부
    public bool vibe = true; // 진동여부

    // Use this for initialization
    private void OnEnable()
    {
        _charctrl = GetComponent<CharacterController>();
        _transform = GetComponent<Transform>();
    }
    void Start()
    {
        pos = this.transform.localPosition;
        camera_original_position = cameras.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Ships.start)
        {
            GetComponent<CharacterController>().enabled = true;
            inputVector = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"),
                                             CnControls.CnInputManager.GetAxis("Vertical"), 0f);
            Vector3 moveVector = Vector3.zero;

            // Inputs with a squared length of 0.001 or less (length about 0.03) count as no input.
            if (inputVector.sqrMagnitude > 0.001f)
            {
                moveVector = inputVector;
            }
            _charctrl.Move(moveVector * Speed * Time.deltaTime);
            times += Time.deltaTime;
            time.text = times.ToString("f2");
            //UI 텍스트로 적용한거

            if (times > 15 * stage)
            {
                stage++;
                stagetext.text = "wave " + stage;
                manager.GetComponent<Gamemanager>().status = stage;
            }
            if (cooling) //cooling이 트루일때만
            {
                cooltime -= Time.deltaTime;
                // The cast truncates, so 29.7 s left shows as "29 s".
                int x = (int)cooltime;
                shieldcooltime.text = x + " s";
                if (cooltime <= 0) { ShieldReset();}
            }
        }
    }


    void ShieldReset()
    {
        cooling = false;
        cooltime = 30;
        shcooltime.SetActive(false);
        shieldbt.SetActive(true);
        shieldcooltime.text = "30 s";

    }
    public void ShieldAct()
    {
        manager.GetComponent<Gamemanager>().ShieldSound();
        StartCoroutine(acting());
        // Cooldown starts counting only once acting sets cooling, so the 30 s overlaps the 5 s
        // shield.
        cooltime = 30;
    }

    public void Startss()
    {
        stage = 1;
        stagetext.text = "wave " + stage;
        GetComponent<CharacterController>().enabled = true;
        Ships.start = true;
    }
    IEnumerator acting()
    {
        // Setting cooling here makes Update start the countdown at once, during the shield.
        cooling = true;
        shield.SetActive(true);
        yield return new WaitForSeconds(5);
        shield.SetActive(false);
    }
    void OnTriggerEnter(Collider other) // Enter함수는 오브젝트가 충돌한 순간 1번만 호출됨.
    {
        if (other.tag == "Dot") // 부딪힌 물체가 Dot인 경우.
        {
            // Disabled so the ship cannot be moved during the explosion; Startss enables it again.
            GetComponent<CharacterController>().enabled = false;
            StartCoroutine(Boom());
            StartCoroutine(check());
        }
    }
    IEnumerator Boom()
    {
        shield.SetActive(false);
        manager.GetComponent<Gamemanager>().BooomSound();
        // Eight frames at 0.05 s, so explo needs at least eight sprites and the animation lasts
        // 0.4 s.
        for (int i = 0; i < 8; ++i)
        {
            this.GetComponent<SpriteRenderer>().sprite = explo[i];
            yield return new WaitForSeconds(0.05f);
        }
        this.transform.localPosition = pos;
        yield return new WaitForSeconds(0.9f);
        this.GetComponent<SpriteRenderer>().sprite = ship;
        // With start false, this 0.1 s countdown only runs once Startss begins a new game, so
        // ShieldReset restores the shield button in that run's first frames.
        cooling = true; cooltime = 0.1f;

    }
    IEnumerator check()
    {
        // Cleared before the first wait, so Update stops moving the ship and counting time from
        // this frame.
        Ships.start = false;
        if (vibe) { Handheld.Vibrate(); }
        Uimanager.GetComponent<UIManager>().EndGame();
        // Ten offsets of up to 0.1 units, 0.05 s apart, give about half a second of shake.
        for (int i = 0; i < 10; ++i) //쉐이킹 처리
        {
            cameras.transform.position = camera_original_position + UnityEngine.Random.insideUnitSphere * 0.1f;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.5f);
        cameras.transform.position = camera_original_position;
        // The time is reported before it is zeroed for the next run.
        manager.GetComponent<Gamemanager>().Resultcall(times);
        this.times = 0;

    }
}
