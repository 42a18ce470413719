/*
 * Builds Frame arrays: an even blend between two poses, or one pose repeated.
 */
using UnityEngine;

public class MotionPlanner {
    public Frame[] GeneratePath(Frame start, Frame end, int steps) {
        Frame[] path = new Frame[steps];
        
        for (int i = 0; i < steps; i++) {
            // t runs from 0 to 1 inclusive; with steps 5, i 2 gives 0.5, and a single step lands
            // on the end pose.
            float t = steps > 1 ? i / (float)(steps - 1) : 1f;

            path[i] = new Frame {
                Position = Vector3.Lerp(start.Position, end.Position, t),
                Rotation = Quaternion.Slerp(start.Rotation, end.Rotation, t)
            };
        }

        return path;
    }

    public Frame[] RepeatFrame(Frame f, int count) {
        Frame[] path = new Frame[count];
        for (int i = 0; i < count; ++i) {
            path[i] = new Frame { Position = f.Position, Rotation = f.Rotation };
        }
        return path;
    }
}
