namespace CydeTia.Models{public class CurrentVersionBasecs{public string currentVersion{get;set;}public CurrentVersionBasecs() : base(){this.currentVersion = @"10.63";}}}
