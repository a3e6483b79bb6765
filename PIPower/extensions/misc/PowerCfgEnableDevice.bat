powercfg /devicequery wake_programmable > all_devices.txt
