/*
 * Runs a test sequence for a jointed arm. Start builds the planner, the CCD solver and the
 * pick/drop handler, solves once for Target0 and writes the final pass's angles back to the
 * joints, places the object at Target1, then starts a repeating coroutine. That coroutine calls
 * MoveObject for Target0 to Target1 and for Target2 to Target3, with two-second pauses between
 * them. MoveObject plans a held grasp pose at the object and logs it, reading objectToManipulate,
 * so SpawnObjectAt must run first.
 */
using System.Collections;
using UnityEngine;

public class RobotController : MonoBehaviour
{
    [Header("Joints Setup")]
    public RobotJoint[] Joints;

    [Header("End Effector")]
    public Transform EndEffector;

    [Header("Targets")]
    public Transform Target0, Target1, Target2, Target3;

    [Header("Motion Settings")]
    public int Steps = 40;
    public float StepDelay = 0.02f;
    public float LiftHeight = 0.5f;
    public int HoldFrames = 20;
    [Range(0f, 1f)]
    public float ApplyAlpha = 0.1f;

    // Animation
    [Header("Animation Handler")]
    public Animator armAnimator;

    [Header("Manipulated Object")]
    public Transform objectPrefab;
    public Transform objectToManipulate;

    /// <summary>
    /// These are created in Start, so any call that reaches the solver, planner or handler before
    /// Start runs finds them null.
    /// </summary>
    private SolverCCD solver;
    private MotionPlanner planner;
    private PickDropHandler pickDrop;

    public enum StepType
    {
        Move,
        Pick,
        Drop,
        Attach,
        Detach,
        CustomAction,
        Delay
    }

    [System.Serializable]
    public class Step
    {
        public StepType Type;
        public Frame[] Path;       // for Move
        public System.Action Action; // for CustomAction
        public float DelayTime;    // for Delay
    }

    void Start()
    {
        // Inisialisasi solver dan planner
        planner = new MotionPlanner();
        // Built with 50 iterations rather than the solver's default of 32; SolveIK moves the joint
        // transforms in the scene as it runs.
        solver = new SolverCCD
        {
            Joints = Joints,
            EndEffector = EndEffector,
            MaxIterations = 50,
            SmoothFactor = 0f
        };
        pickDrop = new PickDropHandler();
        pickDrop.Init(armAnimator);
        // Init zeroes each joint's stored angle without touching its transform, so SolveIK builds
        // on 0 whatever pose the scene holds.
        foreach (var j in Joints) j.Init();

        Steps = 55;
        Debug.Log("Test target frame Target0");
        var target0Frame = new Frame
        {
            Position = Target0.position,
            Rotation = Target0.rotation
        };
        PrintFrame(target0Frame);
        // The solver returns null only when it recorded no angles, meaning zero iterations or no
        // joints, not when the target is out of reach.
        float[] solveIKresult = solver.SolveIK(target0Frame);
        
        // The result holds one entry per joint per iteration, last joint first, newest pass last,
        // so joint k takes the last pass's entry at solveIKresult.Length - 1 - k.
        if (solveIKresult != null)
        {
            Debug.Log("Solution received and assigned to variable 'solveIKresult'");
            Debug.Log("Joints Angles set!");
            int counter = 0;
            // With six joints and two passes the array has 12 entries; joint 0 takes entry 11 and
            // joint 5 takes entry 6.
            foreach (var j in Joints)
            {
                j.SetValue(solveIKresult[solveIKresult.Length - 1 - counter++]);
            }
        } else {
            Debug.Log("SolveIK Failed!");
        }
        Debug.Log("Test target frame Target0 end");
        
        Debug.Log("Test\tSpawning object at Target1");
        // This must come before the coroutine starts, because MoveObject reads objectToManipulate.
        SpawnObjectAt(Target1);

        // Simulate Pick & Drop
        StartCoroutine(RepeatingMoveObject());
    }

    void PrintFrame(Frame frame)
    {
        Debug.Log("--- Print Frame ---");
        Debug.Log($"Position: {frame.Position}");
        Debug.Log($"Rotation: {frame.Rotation}");
    }

    /// <summary>
    /// Nothing clears loop, so by default the cycle repeats until the coroutine is stopped, and
    /// passing false skips the body. Because MoveObject ends at once, each round is about four
    /// seconds of waiting.
    /// </summary>
    IEnumerator RepeatingMoveObject(bool loop=true)
    {
        while (loop)
        {
            Debug.Log("Test Repeating move process");
            yield return StartCoroutine(MoveObject(Target0, Target1, 4f));
            yield return new WaitForSeconds(2f);
            yield return StartCoroutine(MoveObject(Target2, Target3, 4f));
            yield return new WaitForSeconds(2f);
        }
    }

    public void SpawnObjectAt(Transform target)
    {
        // The first call creates the object from the prefab at the target with no rotation; later
        // calls only move it and keep its rotation.
        if (objectToManipulate == null)
        {
            objectToManipulate = Instantiate(
                objectPrefab,
                target.position,
                Quaternion.identity
            );
        } else {
            objectToManipulate.position = target.position;
        }

        Rigidbody rb = objectToManipulate.GetComponent<Rigidbody>();
        
        // A kinematic, gravity-free Rigidbody is added only when none exists; an existing one
        // keeps its own settings.
        if (rb == null)
        {
            rb = objectToManipulate.gameObject.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.isKinematic = true;
        }

        // When no Animator was assigned, this logs the error and falls back to an Animator on this
        // same GameObject.
        if (armAnimator == null)
        {
            Debug.LogError("⚠️ ERROR: armAnimator belum diisi di Inspector!");
            armAnimator = GetComponent<Animator>();
            if (armAnimator == null)
                return;
        }
    }

    public IEnumerator MoveObject(Transform from, Transform to, float duration, bool destroyOnFinish=false)
    {
        Debug.Log($"[{Time.time}] Moving \"{objectToManipulate.name}\" to \"{to.name}\" in {duration}s");

        Quaternion graspOrientation = Quaternion.Euler(90, 90, 0);

        // Move robot arm to pick position
        Debug.Log($"[{Time.time}] Move to original position to \"{from.name}\" in 2s");
        // The grasp pose uses the object's present position and the fixed orientation above; from
        // and to appear only in the log.
        Frame pickFrame = new Frame {
            Position = objectToManipulate.position,
            Rotation = graspOrientation
        };
        // These are thirty copies of one pose, so following this path would hold the arm still at
        // the object.
        Frame[] pickPath = planner.RepeatFrame(pickFrame, 30);

        foreach (Frame f in pickPath) {
            PrintFrame(f);
        }
        yield break;
    }

    // Pick-place task
    public class PickDropHandler {
        
        public void Init(Animator animator)
        {
            // no-op
        }

        /// <summary>
        /// Waits half a second before logging, so a caller that yields on it pauses that long.
        /// </summary>
        public IEnumerator PlayPick(MonoBehaviour runner)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("HANDLING: Pick action...");
        }

        public IEnumerator PlayDrop(MonoBehaviour runner)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("HANDLING: Drop action...");
        }

        public void AttachObjToAmr(Transform endEffector, Transform obj)
        {
            Debug.Log("HANDLING: Attached obj...");
        }

        public void DetachObj(Transform obj)
        {
            Debug.Log("HANDLING: Detached obj...");
        }
    }
}
