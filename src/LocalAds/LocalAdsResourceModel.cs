/*
 * Model with two string variables, filePath and url. Each starts empty and is registered through
 * AddManagedColumn under those column names.
 */
using QuabeNex;
using QuabeNex.Variable;

namespace LocalAds {
    public class LocalAdsResourceModel : Model {
        public IVariable FilePath = new StringVariable(string.Empty);
        public IVariable Url = new StringVariable(string.Empty);

        public LocalAdsResourceModel () {
            AddManagedColumn("filePath", FilePath);
            AddManagedColumn("url", Url);
        }
    }
}
