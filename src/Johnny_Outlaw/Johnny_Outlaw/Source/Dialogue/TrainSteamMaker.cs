/*
 * Emits TrainSteam puffs at a fixed interval of gameTime and draws every live puff on each Update,
 * dropping each puff once it reports Finished.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class TrainSteamMaker
    {
        List<TrainSteam> TheSteams;
        double steamTime;
        double steamLife;
        public double frequency;
        SpriteHolder Sprites;
        EventHolder Events;
        public TrainSteamMaker(Rectangle SteamRect, double Frequency, double steamlifetime, ref SpriteHolder sprites, double gameTime,
            Vector2 movementTrack, ref EventHolder events)
        {
            TheSteams = new List<TrainSteam>();
            frequency = Frequency;
            steamLife = steamlifetime;
            // The first puff appears one frequency after construction.
            steamTime = gameTime + frequency;
            Sprites = sprites;
            Events = events;
        }

        public void Update(ref SpriteBatch spritebatch, Rectangle StartRect, Vector2 Velocity,double gameTime, Vector2 movementTrack,
            float Depth)
        {
            if (gameTime > steamTime)
            {
                // The next spawn time counts from now, so at most one puff spawns per Update, even
                // after a long gap.
                steamTime = gameTime + frequency;
                TheSteams.Add(new TrainSteam(ref Sprites, StartRect, Velocity, steamLife, 1, 1, Depth, ref Events, gameTime, movementTrack));
            }

            for (int i = 0; i < TheSteams.Count; i++)
            {
                TheSteams[i].Draw(ref spritebatch, gameTime, Depth,movementTrack);
                if (TheSteams[i].Finished == true)
                {
                    TheSteams.Remove(TheSteams[i]);
                    // Stepping back keeps the element that shifted into slot i from being skipped.
                    i--;
                }
            }

        }
    }
}
