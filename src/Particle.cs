/*
 * Holds one moving sprite: its texture, position, tint and velocity, with a weight that adds a
 * constant downward drift on each step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sound
{
    class Particle
    {
        Texture2D _img;
        Vector2 _pos;
        float _weight;
        Color _col;
        Vector2 _velocity;

        public Particle(Texture2D img, Vector2 pos, float weight, Color col)
        {
            _pos = pos;
            _weight = weight;
            _img = img;
            _col = col;
        }
        /// <summary>
        /// Moves by velocity, then adds weight to Y, so heavier particles sink faster.
        /// </summary>
        public void Update()
        {
            _pos += _velocity;
            _pos.Y += _weight;
        }

        public Vector2 Velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }
        public Vector2 Position
        {
            get { return _pos; }
            set { _pos = value; }
        }
        public Texture2D Texture
        {
            get { return _img; }
            set { _img = value; }
        }

        public Color Color
        {
            get { return _col; }
            set { _col = value; }
        }
    }
}
