/*
 * Turns screen rectangles into virtual buttons. Each button's state is advanced once per frame by
 * the component's Update. A Block is pressed by a touch that begins inside its rect, a left mouse
 * click inside it, or an optional keyboard key, checked in that order. The source that started the
 * press is the only one polled until it is released. The state goes NONE → DOWN → PRESSING → UP →
 * NONE, with DOWN and UP each lasting exactly one frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class JoystickHelper : MonoBehaviour {


    public enum BlockState
    {
        NONE, DOWN, PRESSING, UP
    }

    public class Block
    {
        /// <summary>
        /// Each input source reports, once per frame, whether the press it started is still held.
        /// </summary>
        abstract class BlockInput
        {
            protected Block block;
            public abstract bool UpdateState();
        }

        class BlockInputTouch : BlockInput
        {
            int touchId;

            /// <summary>
            /// Only a touch in its Began phase can start a press, so a finger sliding into the rect
            /// does not count. The finger id is stored so that later frames follow that one finger.
            /// </summary>
            public static BlockInputTouch createIfStart(Block block)
            {
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (block.ContainsPoint(touch.position))
                        {
                            BlockInputTouch ret = new BlockInputTouch();
                            ret.block = block;
                            ret.touchId = touch.fingerId;
                            block.touchBeginPos = touch.position;
                            block.touchPos = touch.position;
                            return ret;
                        }
                    }
                }
                return null;
            }

            public override bool UpdateState()
            {
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId == touchId)
                    {
                        block.touchPos = touch.position;
                        switch (touch.phase)
                        {
                            case TouchPhase.Began: block.touchBeginPos = touch.position; return true;
                            case TouchPhase.Moved:
                            case TouchPhase.Stationary:
                                return true;
                            case TouchPhase.Ended:
                            case TouchPhase.Canceled:
                                return false; 
                        }
                    }
                }
                // If the tracked finger is absent this frame, the press is treated as still held.
                return true;
            }
        }

        class BlockInputMouse : BlockInput
        {
            int touchId;

            public static BlockInputMouse createIfStart(Block block)
            {
                // The mouse press starts only on the frame the left button goes down inside the
                // rect. After that it lasts while the button is held, wherever the cursor moves.
                if (Input.GetMouseButtonDown(0))
                {
                    if (block.ContainsPoint(Input.mousePosition))
                    {
                        BlockInputMouse ret = new BlockInputMouse();
                        ret.block = block;
                        block.touchBeginPos = Input.mousePosition;
                        block.touchPos = Input.mousePosition;
                        return ret;
                    }
                }
                return null;
            }

            public override bool UpdateState()
            {
                block.touchPos = Input.mousePosition;
                return Input.GetMouseButton(0);
            }
        }

        class BlockInputKey: BlockInput
        {
            int touchId;
            KeyCode key;

            public static BlockInputKey createIfStart(Block block)
            {
                // INVALID_KEY marks a block with no assigned key, so it is never polled.
                if(block.AssignKeyCode == INVALID_KEY)    
                    return null;

                if (Input.GetKeyDown(block.AssignKeyCode))
                {
                    return new BlockInputKey{
                            block = block,
                            key = block.AssignKeyCode
                    };
                }

                return null;
            }

            public override bool UpdateState()
            {
                return Input.GetKey(key);
            }
        }

        public BlockState state;
        public RectTransform rectRt;
        public Rect screenRect;
        public KeyCode AssignKeyCode;
        /// <summary>
        /// touchBeginPos and touchPos are updated by touch and mouse sources only. A key press
        /// leaves them unchanged.
        /// </summary>
        public Vector2 touchBeginPos;
        public Vector2 touchPos;


        Vector3[] _worldCorners = new Vector3[4];
        BlockInput _input;

        public Block(RectTransform rt, KeyCode assignKey)
        {
            state = BlockState.NONE;
            AssignKeyCode = assignKey;
            _input = null;
            rectRt = rt;
            UpdateRect();
        }

        public bool ContainsPoint(Vector2 p)
        {
            return screenRect.Contains(p);
        }

        /// <summary>
        /// Corners 0 and 2 of GetWorldCorners are bottom-left and top-right. These are compared
        /// with screen positions from Input, so they must be in screen pixels. The rect is
        /// recomputed every frame so that moved or resized UI keeps matching.
        /// </summary>
        public void UpdateRect()
        {
            rectRt.GetWorldCorners(_worldCorners);
            screenRect.x = _worldCorners[0].x;
            screenRect.y = _worldCorners[0].y;
            screenRect.width = _worldCorners[2].x - _worldCorners[0].x;
            screenRect.height = _worldCorners[2].y - _worldCorners[0].y;
        }

        BlockInput CreateBlockInput()
        {
            BlockInput input;
            input = BlockInputTouch.createIfStart(this);
            if (input != null) return input;
            input = BlockInputMouse.createIfStart(this);
            if (input != null) return input;
            input = BlockInputKey.createIfStart(this);
            if (input != null) return input;

            return null;
        }
        /// <summary>
        /// Example trace: the frame a click starts gives DOWN, and the next frame PRESSING. The
        /// frame UpdateState reports release gives UP. The frame after that resets UP to NONE and
        /// may start a new press, going straight to DOWN.
        /// </summary>
        public void Update()
        {
            UpdateRect();

            if (_input == null)
            {
                if (state == BlockState.UP)
                {
                    state = BlockState.NONE;
                }
                _input = CreateBlockInput();
                if (_input != null)
                {
                    state = BlockState.DOWN;
                }
            }
            else
            {
                if (state == BlockState.DOWN)
                {
                    state = BlockState.PRESSING;
                }

                if(_input.UpdateState() == false)
                {
                    _input = null;
                    state = BlockState.UP;
                }
            }
        }

        /// <summary>
        /// The release frame (UP) is not counted as pressing.
        /// </summary>
        public bool IsPressing()
        {
            return state == BlockState.DOWN || state == BlockState.PRESSING;
        }
    }

    /// <summary>
    /// Joystick1Button19 is the value that means "no key assigned".
    /// </summary>
    const KeyCode INVALID_KEY = KeyCode.Joystick1Button19;
    List<Block> _blocks = new List<Block>();

    /// <summary>
    /// Blocks are updated in the order they were added.
    /// </summary>
    public Block AddBlock(RectTransform rt, KeyCode key = INVALID_KEY)
    {
        Block newBlock = new Block(rt, key);
        _blocks.Add(newBlock);

        return newBlock;
    }

    void Update()
    {
        for (int i = 0; i < _blocks.Count; ++i)
        {
            _blocks[i].Update();
        }
    }
}
