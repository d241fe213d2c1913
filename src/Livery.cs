using System;
using System.IO;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// One [fltsim.N] entry of an aircraft.cfg or sim.cfg: the title the simulator knows the model
    /// by, and the folders of its model and textures.
    /// </summary>
    public class Livery
    {
        public string title;
        public DirectoryInfo aircraftdir;
        /// <summary>
        /// The model= and texture= values; empty means the plain "model" or "texture" folder.
        /// </summary>
        public string model;
        public string texture;
        /// <summary>
        /// static_cg_height of [contact_points], in feet.
        /// </summary>
        public double cgHeight;

        public Livery(DirectoryInfo aircraftdir, string title, string model, string texture, double cgHeight)
        {
            this.aircraftdir = aircraftdir;
            this.title = title;
            this.model = model;
            this.texture = texture;
            this.cgHeight = cgHeight;
        }

        /// <summary>
        /// "model" or "model.&lt;model=&gt;" inside the aircraft folder.
        /// </summary>
        public string getModelDirectory()
        {
            return Path.Combine(aircraftdir.FullName, String.IsNullOrEmpty(model) ? "model" : "model." + model);
        }

        /// <summary>
        /// "texture" or "texture.&lt;texture=&gt;" inside the aircraft folder.
        /// </summary>
        public string getTextureDirectory()
        {
            return Path.Combine(aircraftdir.FullName, String.IsNullOrEmpty(texture) ? "texture" : "texture." + texture);
        }
    }
}
