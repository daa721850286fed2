using UnityEngine;

namespace TE
{
    public class Tokenizer
    {
        public struct Token
        {
            public enum Type
            {
                Char,
                BoldOn,
                BoldOff,
                ItalicsOn,
                ItalicsOff,
                ColorOn,
                ColourOff,
                Stop,
                Icon,
                End
            }

            public Type type;
            public char c;
            public Color32 col;
        }

        private readonly string mText;
        private int mPosition;

        public Tokenizer(string text)
        {
            mText = text ?? string.Empty;
        }

        public Token getToken()
        {
            Token token = new Token();
            if (mPosition >= mText.Length)
            {
                token.type = Token.Type.End;
                return token;
            }

            if (mText[mPosition] == '<')
            {
                int close = mText.IndexOf('>', mPosition);
                if (close > mPosition)
                {
                    string tag = mText.Substring(mPosition + 1, close - mPosition - 1);
                    if (ReadTag(tag, ref token))
                    {
                        mPosition = close + 1;
                        return token;
                    }
                }
            }

            token.type = Token.Type.Char;
            token.c = mText[mPosition++];
            return token;
        }

        private static bool ReadTag(string tag, ref Token token)
        {
            switch (tag.ToLowerInvariant())
            {
                case "b": token.type = Token.Type.BoldOn; return true;
                case "/b": token.type = Token.Type.BoldOff; return true;
                case "i": token.type = Token.Type.ItalicsOn; return true;
                case "/i": token.type = Token.Type.ItalicsOff; return true;
                case "/color": token.type = Token.Type.ColourOff; return true;
                case "stop": token.type = Token.Type.Stop; return true;
                case "icon": token.type = Token.Type.Icon; return true;
            }

            if (tag.StartsWith("color=#"))
            {
                string hex = tag.Substring(7).Trim('"');
                uint value;
                if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out value))
                {
                    if (hex.Length == 6)
                    {
                        value = (value << 8) | 0xFF;
                    }
                    token.type = Token.Type.ColorOn;
                    token.col = new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
                    return true;
                }
            }
            return false;
        }
    }
}
