using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every print call is Conditional on DEBUG_PRINT_ENABLED, so without that symbol the calls and
/// their arguments vanish.
/// </summary>
public class DebugPrint : MonoBehaviourSingleton<DebugPrint>
{
    public class DebugRect
    {
        public float mDuration;
        public Rect mRect;

        /// <summary>
        /// A duration of 0 is the default when none is passed.
        /// </summary>
        public DebugRect( Rect rect, float duration = 0.0f )
        {
            mDuration = duration;
            mRect = rect;
        }
    }

    public class DebugPrintData
    {
        public DebugPrintData( Vector3 position, string text, Color colour, int size, float duration, Font font = null )
        {
            mPosition = position;

            mDuration = duration;
            // mStyle and mContent already exist here, because field initializers run before the
            // constructor body.
            mStyle.normal.textColor = colour;
            mStyle.fontSize = size;
            mStyle.font = font;

            mContent.text = text;
            // mSize is measured once, here. The Colour and Text setters below do not remeasure it,
            // so it keeps the constructor's text and size.
            mSize = mStyle.CalcSize( mContent );
        }

        public Vector3 mPosition;
        public float mDuration;
        public GUIStyle mStyle = new GUIStyle();
        public GUIContent mContent = new GUIContent();
        public Vector2 mSize = new();

        public Color Colour
        {
            set
            {
                mStyle.normal.textColor = value;
            }
        }

        public string Text
        {
            set
            {
                mContent.text = value;
            }
        }
    }

    public int DefaultTextSize = 14;
    public int StackTextSize = 20;
    public float StackDuration = 10f;


    private List<DebugRect> mDebugBgs = new();
    private List<DebugPrintData> mDebugPrint2DData = new();
    private List<DebugPrintData> mDebugPrint3DData = new();
    private List<DebugPrintData> mDebugPrintStack = new();

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print2D( float posX, float posY, string text )
    {
        // The 2D position is packed into a Vector3 with z fixed at 0.
        mDebugPrint2DData.Add( new DebugPrintData( new Vector3( posX, posY, 0.0f ), text, Color.black, mScaledDefaultTextSize, 0.0f ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print2D( float posX, float posY, string text, Color colour )
    {
        mDebugPrint2DData.Add( new DebugPrintData( new Vector3( posX, posY, 0.0f ), text, colour, mScaledDefaultTextSize, 0.0f ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print2DShadow( float posX, float posY, string text, Color colour )
    {
        // The shadow goes into the list first, one pixel down and right, ahead of the coloured
        // text.
        mDebugPrint2DData.Add( new DebugPrintData( new Vector3( posX + 1.0f, posY + 1.0f, 0.0f ), text, DevColours.Black, mScaledDefaultTextSize, 0.0f ) );
        mDebugPrint2DData.Add( new DebugPrintData( new Vector3( posX, posY, 0.0f ), text, colour, mScaledDefaultTextSize, 0.0f ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print2D( float posX, float posY, string text, Color colour, int size )
    {
        // An explicit size is scaled and truncated. For example, size 15 at mTextScale 1.5 gives
        // 22.
        mDebugPrint2DData.Add( new DebugPrintData( new Vector3( posX, posY, 0.0f ), text, colour, ( int )( size * mTextScale ), 0.0f ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print2D( float posX, float posY, string text, Color colour, int size, float duration )
    {
        mDebugPrint2DData.Add( new DebugPrintData( new Vector3( posX, posY, 0.0f ), text, colour, ( int )( size * mTextScale ), duration ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print3D( Vector3 position, string text )
    {
        // The position is a full Vector3, unlike the Print2D overloads, which always use z = 0.
        mDebugPrint3DData.Add( new DebugPrintData( position, text, Color.black, mScaledDefaultTextSize, 0.0f ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print3D( Vector3 position, string text, Color colour )
    {
        mDebugPrint3DData.Add( new DebugPrintData( position, text, colour, mScaledDefaultTextSize, 0.0f ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print3D( Vector3 position, string text, Color colour, int size )
    {
        mDebugPrint3DData.Add( new DebugPrintData( position, text, colour, ( int )( size * mTextScale ), 0.0f ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print3D( Vector3 position, string text, Color colour, int size, float duration )
    {
        mDebugPrint3DData.Add( new DebugPrintData( position, text, colour, ( int )( size * mTextScale ), duration ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    // Add text to the top-left "stack". Will remove after StackDuration seconds.
    [ System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" ) ]
    public void PrintStack( string text, Color colour )
    {
        // The stack ignores position, so Vector3.zero is used.
        mDebugPrintStack.Add( new DebugPrintData( Vector3.zero, text, colour, mScaledStackTextSize, StackDuration ) );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void Print2D( DebugPrint.DebugPrintData data )
    {
        // This scales the caller's object in place, so adding the same instance twice scales it
        // twice. For example, font size 14 at 1.5 gives 21, and then 31.
        data.mStyle.fontSize = ( int )( data.mStyle.fontSize * mTextScale );
        // mSize is scaled rather than remeasured, so it follows the same factor as the font.
        data.mSize *= mTextScale;
        mDebugPrint2DData.Add( data );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    [System.Diagnostics.Conditional( "DEBUG_PRINT_ENABLED" )]
    public void DrawRect( DebugRect rect )
    {
        mDebugBgs.Add( rect );

        enabled = true; 		// Forces OnGUI to be called. Otherwise we may never see this text!
    }

    /// <summary>
    /// The sizes below start equal to DefaultTextSize and StackTextSize for a scale of 1.0.
    /// </summary>
    private float mTextScale = 1.0f;
    private int mScaledDefaultTextSize = 14;
    private int mScaledStackTextSize = 20;
}
