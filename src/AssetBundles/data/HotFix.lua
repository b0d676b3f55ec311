-- HotFix: the Lua patches that LuaBehavManager.DoHotFix runs at start-up. None are shipped.
return {}
