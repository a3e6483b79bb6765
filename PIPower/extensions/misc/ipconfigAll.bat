ipconfig /all > ipconfig_output.txt
