// EventProviderBase is the older name of Eventing.EventEmitter (the first-generation providers and FeatureService use it):
// one type under both names, so a provider of either generation is an EventEmitter and an EventProviderBase.
global using EventProviderBase = Eventing.EventEmitter;
