namespace SimpleDataLogger1.Properties {
    
    // This class allows you to handle specific events on the settings class:
    //  The SettingsSaving event is raised before the setting values are saved.
    internal sealed partial class Settings {
        
        public Settings() {
            // Subscribed in the constructor, so every instance, Default included, rewrites its
            // values before each save.
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        // Mono saves an empty value for each setting whose value was never set:
        // setting every loaded value anew makes it save them all.
        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
            foreach (global::System.Configuration.SettingsPropertyValue value in this.PropertyValues) {
                value.PropertyValue = value.PropertyValue;
            }
        }
    }
}
