<?xml version="1.0" encoding="utf-8"?>
<!-- NursingInstructions.xml to //NursingInstructions/NursingInstruction and //Details/Detail. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:n="http://interfaces.zenleza.com/TalveVia/NursingInstructions.xsd">
  <xsl:template match="/">
    <Instructions>
      <NursingInstructions>
        <xsl:for-each select="n:NursingInstructions/n:NursingInstruction">
          <NursingInstruction id="{@id}" type="{@type}" question="{@question}" />
        </xsl:for-each>
      </NursingInstructions>
      <Details>
        <xsl:for-each select="n:NursingInstructions/n:NursingInstruction">
          <Detail id="{@id}" type="{@type}" question="{@question}" answer="{@answer}" />
        </xsl:for-each>
      </Details>
    </Instructions>
  </xsl:template>
</xsl:stylesheet>
