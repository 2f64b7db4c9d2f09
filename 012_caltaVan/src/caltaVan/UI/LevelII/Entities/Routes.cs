/*
 * Holds one visibility flag per order route, which can be set field by field or all at once
 * through the seven-argument constructor; the parameterless constructor leaves every flag false.
 */
namespace caltaVan.UI.LevelII.Entities
{
    public class Routes
    {
        public bool showNYSE;
        public bool showARCA;
        public bool showNASDQ;
        public bool showEDGX;
        public bool showATD;
        public bool showMNGD;
        public bool showITS;

        public Routes() { }

        /// <summary>
        /// Each argument is copied into the field of the same name.
        /// </summary>
        public Routes(bool showNYSE, bool showARCA, bool showNASDQ, bool showEDGX, bool showATD, bool showMNGD, bool showITS)
        {
            this.showNYSE = showNYSE;
            this.showARCA = showARCA;
            this.showNASDQ = showNASDQ;
            this.showEDGX = showEDGX;
            this.showATD = showATD;
            this.showMNGD = showMNGD;
            this.showITS = showITS;
        }
    }
}
